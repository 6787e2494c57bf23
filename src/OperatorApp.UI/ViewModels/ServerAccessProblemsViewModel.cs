/*
 * Wraps a ConnectionResult and turns it into bindable flags and a display message for the view.
 * Setting ConnectionResult raises change notifications for HasProblems, IsAuthenticationProblem,
 * HasNonAuthProblem and Message, which are all computed on each read from the stored result.
 * HasNonAuthProblem builds on HasProblems and IsAuthenticationProblem, and HasProblems relies on
 * the order of ConnectionStatus values relative to Success.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using OperatorApp.Core.Enums;
using OperatorApp.Core.Events;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Operator.Infrastructure.Utils;

namespace OperatorApp.UI.ViewModels;

[INotifyPropertyChanged]
public partial class ServerAccessProblemsViewModel
{
    private readonly IMessenger _eventAggregator;

    private ConnectionResult _connectionResult;
    private ICommand _getDetailsOrResolveProblemCommand;

    public ServerAccessProblemsViewModel(IMessenger eventAggregator)
    {
        _eventAggregator = eventAggregator;
    }

    public ConnectionResult ConnectionResult
    {
        get => _connectionResult;
        set
        {
            // The derived properties have no backing fields of their own, so the notifications
            // below are what make bound views re-read them after each new result.
            _connectionResult = value;
            OnPropertyChanged(nameof(HasProblems));
            OnPropertyChanged(nameof(IsAuthenticationProblem));
            OnPropertyChanged(nameof(HasNonAuthProblem));
            OnPropertyChanged(nameof(Message));
        }
    }

    public ICommand GetDetailsOrResolveProblemCommand
    {
        get
        {
            // The command is created on first read and cached with ??=, so every later read
            // returns the same instance.
            return _getDetailsOrResolveProblemCommand ??= new Command(() =>
            {
                var _ = IsAuthenticationProblem;
            });
        }
    }
    
    /// <summary>
    /// Any status ordered above Success counts as a problem; a null result means no problem.
    /// </summary>
    public bool HasProblems => _connectionResult != null && _connectionResult.Status > ConnectionStatus.Success;
    public bool IsAuthenticationProblem => _connectionResult != null && _connectionResult.Status == ConnectionStatus.AuthenticationFailed;
    /// <summary>
    /// True only when the status is above Success and is not AuthenticationFailed.
    /// </summary>
    public bool HasNonAuthProblem => HasProblems && !IsAuthenticationProblem;
    /// <summary>
    /// Null when there is no result or no problem. Otherwise it is the status's display string from
    /// EnumDescriptor.
    /// </summary>
    public string? Message => _connectionResult != null && HasProblems ? EnumDescriptor.GetDisplayString(_connectionResult.Status, false) : null;

}
