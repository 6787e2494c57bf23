/*
 * Gives derived services one wrapper for server requests. It awaits the request, sends an
 * UpdateConnectionStatusEvent through the messenger when the result reports failure, and returns
 * the result's value either way.
 */
using OperatorApp.Core.Models;
using OperatorApp.Core.Interfaces;
using System;
using OperatorApp.Core.Events;
using CommunityToolkit.Mvvm.Messaging;

namespace OperatorApp.Services;

public class ConnectionBaseService
{
    private readonly IMessenger _eventAggregator;

	public ConnectionBaseService(IMessenger eventAggregator)
	{
        _eventAggregator = eventAggregator;
    }

    protected async Task<TResult> GetServerDataGuarded<TResult>(Func<Task<ServerDataAccessResult<TResult>>> actualRequest) where TResult : class
    {
        var serverDataResult = await actualRequest();
        if (!serverDataResult.Success)
        {
            _eventAggregator.Send(new UpdateConnectionStatusEvent(serverDataResult.ConnectionResult));
        }

        // Value is returned whether or not the request succeeded. An exception thrown by
        // actualRequest propagates with no status event sent.
        return serverDataResult.Value;
    }
}
