// Stand-in for MAUI's Android handlers, not the real ones: the application, the window and each
// shown page get a handler with a MauiContext (their platform object is a plain object), and the
// text fields and pickers get handlers whose platform view is the Android stand-in's EditText, as
// MAUI's MauiTextField, MauiPicker and MauiDatePicker are EditTexts. The app's mappers in
// MainApplication run on those.
using System;
using System.Collections.Generic;
using Android.Widget;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;

namespace AndroidHost
{
    sealed class HostApplicationHandler : ApplicationHandler
    {
        protected override object CreatePlatformElement() => new object();
    }

    sealed class HostWindowHandler : WindowHandler
    {
        protected override object CreatePlatformElement() => new object();
    }

    /// <summary>A page's (or Shell's) handler: no mappings, so the page only knows it is on screen.</summary>
    sealed class HostPageHandler : ViewHandler<IView, object>
    {
        public HostPageHandler() : base(new PropertyMapper<IView, HostPageHandler>())
        {
        }

        protected override object CreatePlatformView() => new object();
    }

    sealed class HostEntryHandler : EntryHandler
    {
        protected override object CreatePlatformView() => new EditText(Program.Activity);
    }

    sealed class HostEditorHandler : EditorHandler
    {
        protected override object CreatePlatformView() => new EditText(Program.Activity);
    }

    sealed class HostSearchBarHandler : SearchBarHandler
    {
        protected override object CreatePlatformView() => new EditText(Program.Activity);
    }

    sealed class HostPickerHandler : PickerHandler
    {
        protected override object CreatePlatformView() => new EditText(Program.Activity);
    }

    sealed class HostDatePickerHandler : DatePickerHandler
    {
        protected override object CreatePlatformView() => new EditText(Program.Activity);
    }

    /// <summary>
    /// The window's services: the app's, in a scope of their own as MAUI gives each window, plus the
    /// keyed entries the host adds there (the handlers that show alerts, action sheets and prompts,
    /// which MAUI's AlertManager looks up in the window's services).
    /// </summary>
    sealed class WindowServices : IServiceProvider, IKeyedServiceProvider
    {
        readonly IServiceProvider inner;
        readonly Dictionary<string, object> keyed;

        public WindowServices(IServiceProvider inner, Dictionary<string, object> keyed)
        {
            this.inner = inner;
            this.keyed = keyed;
        }

        public object GetService(Type serviceType) => inner.GetService(serviceType);

        public object GetKeyedService(Type serviceType, object serviceKey) =>
            serviceKey is string key && keyed.TryGetValue(key, out var value) && serviceType.IsInstanceOfType(value)
                ? value
                : (inner as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey);

        public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
            GetKeyedService(serviceType, serviceKey)
            ?? throw new InvalidOperationException($"No service for type '{serviceType}' under key '{serviceKey}'.");
    }
}
