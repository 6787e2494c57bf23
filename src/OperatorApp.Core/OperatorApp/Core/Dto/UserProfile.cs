/*
 * Holds the login, password and server address of an account, and compares two profiles by account
 * identity.
 */
namespace OperatorApp.Core.Dto;

using System;

public class UserProfile
{
    public string Login { get; set; }

    public string Password { get; set; }

    public string ServerUrl { get; set; }

    /// <summary>
    /// True once any server address is set, whatever the login.
    /// </summary>
    public bool Initialized
    {
        get
        {
            return !string.IsNullOrEmpty(ServerUrl);
        }
    }

	public bool Checked { get; set; }

    public override string ToString()
    {
        // Nulls become empty strings, so a profile with no login prints as ":" followed by the
        // address.
        return (Login ?? string.Empty) + ":" + (ServerUrl ?? string.Empty);
    }

    public static bool AreProfilesDescribeTheSameAccount(
        UserProfile userProfile1,
        UserProfile userProfile2)
    {
        if (userProfile1 == null &&
            userProfile2 == null)
        {
            return true;
        }

        if (userProfile1 == null ||
            userProfile2 == null)
        {
            return false;
        }

        // Cравнивать пароли нет смысла, так как их могут поменять.

        return string.Equals(
                   userProfile1.Login,
                   userProfile2.Login,
                   StringComparison.OrdinalIgnoreCase)
               &&
               string.Equals(
                   userProfile1.ServerUrl,
                   userProfile2.ServerUrl,
                   StringComparison.OrdinalIgnoreCase);
    }
}
