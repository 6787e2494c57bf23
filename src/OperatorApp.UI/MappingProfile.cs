using AutoMapper;
using OperatorApp.Core.Dto;
using OperatorApp.UI.ViewModels;

namespace OperatorApp.UI;

/// <summary>
/// Maps the view models call through IMapper: the registration form fills from a saved profile or
/// a predefined server, and a profile is built from the form.
/// </summary>
public class MappingProfile : Profile
{
    public MappingProfile()
    {
        CreateMap<AccessServer, RegistrationPageViewModel>();
        CreateMap<UserProfile, RegistrationPageViewModel>();
        CreateMap<RegistrationPageViewModel, UserProfile>();
    }
}
