/*
 * Return codes for dependency checks; OK is zero, the default, and explicit codes make declaration
 * order irrelevant.
 */
namespace Renrevel.SocialServices
{
    /// <summary>
    /// Enumeration that defines return codes for dependency resolution.
    /// </summary>
    public enum DependencyStatus
    {
        // Success value
        OK = 0,
        MISSING = 1,
        UPDATE_REQUIRED = 2,
        DISABLED = 3,
        UPDATING = 18,
        INVALID = 9,
    }
}
