/*
 * Loads and saves the UserProfile asynchronously, and SaveProfile returns a UserProfile once it
 * has finished.
 */
using System.Threading.Tasks;
using OperatorApp.Core.Dto;

namespace OperatorApp.Core.Interfaces
{
    public interface IUserProfileService
    {
        Task<UserProfile> GetProfile();

        Task<UserProfile> SaveProfile(UserProfile userProfile);
    }
}
