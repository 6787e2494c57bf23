using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using OperatorApp.Core.Entities;
using OperatorApp.UI.ViewModels;
using OperatorApp.UI.Services;
using System;

namespace OperatorApp.UI.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MeterInstallPage : BaseContentPage
{
    private readonly MeterInstallViewModel _vm;
    private readonly IScanService _scanService = new ScanService();

    public MeterInstallPage(MeterInstallViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
        _vm = vm;
        _scanService.ScanCompleted += OnScanCompleted;
    }

    private void OnScanCompleted(object? sender, ScanResult result)
    {
        // Scans with null content are dropped; the rest reach the command as a one-element array.
        if (result.Content != null)
            _vm.HandleScanResultsCommand.Execute(new[] { result.Content });
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // This work runs on a thread-pool thread, so OnAppearing returns before the token is read
        // or the meter list refreshes.
        System.Threading.Tasks.Task.Run(async () =>
        {
            var jwtUser = OperatorApp.UI.Security.SecurityService.GetJwtTokenAsync().Result;
            var decoded = !string.IsNullOrEmpty(jwtUser)
                ? OperatorApp.UI.Security.JwtTokenHelper.DecodeToken(jwtUser)
                : null;
            // With no token, userId stays null; Guid.Parse throws if UserId is not a GUID.
            var userId = decoded != null ? (Guid?)Guid.Parse(decoded.UserId) : null;
            if (userId.HasValue)
                await _vm.PopulateMerchantContextAsync(userId.Value);

            // The refresh runs even when no user was found, after any merchant context load has
            // finished.
            await _vm.RefreshInstalledMetersCommand.ExecuteAsync(null);
        });
    }
}
