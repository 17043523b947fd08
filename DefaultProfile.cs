using System.Web.Profile;

/// <summary>
/// Profile of the site's users.
/// </summary>
public class DefaultProfile : ProfileBase
{
}
