// Stand-in for Android's runtime permissions, not the real ones: on net10.0 MAUI Essentials'
// Permissions have no implementation and throw, and there is no setter to give them one, so the host
// patches the base of the platform permissions (BasePlatformPermission) with Harmony. As on Android,
// a permission never asked for is Denied; a request shows the system's prompt, answered on standard
// input, and the answer holds for the rest of the run; after a second refusal Android asks no more.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using HarmonyLib;
using Microsoft.Maui.ApplicationModel;

namespace AndroidHost
{
    static class HostPermissions
    {
        static readonly string[] Buttons = { "Разрешить", "Запретить" };
        static readonly Dictionary<Type, PermissionStatus> answers = new Dictionary<Type, PermissionStatus>();
        static readonly Dictionary<Type, int> refusals = new Dictionary<Type, int>();
        static Dialogs dialogs;

        public static void Install(Dialogs dialogs)
        {
            HostPermissions.dialogs = dialogs;
            var harmony = new Harmony("AndroidHost.Permissions");
            var target = typeof(Permissions.BasePlatformPermission);
            foreach (var (method, prefix) in new[]
            {
                (nameof(Permissions.BasePermission.CheckStatusAsync), nameof(CheckStatus)),
                (nameof(Permissions.BasePermission.RequestAsync), nameof(Request)),
                (nameof(Permissions.BasePermission.ShouldShowRationale), nameof(Rationale)),
                (nameof(Permissions.BasePermission.EnsureDeclared), nameof(Declared)),
            })
                harmony.Patch(AccessTools.DeclaredMethod(target, method), prefix: new HarmonyMethod(typeof(HostPermissions), prefix));
        }

        static PermissionStatus Status(Type permission) =>
            answers.TryGetValue(permission, out var status) ? status : PermissionStatus.Denied;

        static bool CheckStatus(Permissions.BasePermission __instance, ref Task<PermissionStatus> __result)
        {
            __result = Task.FromResult(Status(__instance.GetType()));
            return false;
        }

        static bool Request(Permissions.BasePermission __instance, ref Task<PermissionStatus> __result)
        {
            var permission = __instance.GetType();
            if (Status(permission) == PermissionStatus.Granted || refusals.GetValueOrDefault(permission) >= 2)
            {
                if (Status(permission) != PermissionStatus.Granted)
                    Console.WriteLine($"[android permission] {permission.Name}: refused twice, so Android no longer asks (Denied)");
                __result = Task.FromResult(Status(permission));
                return false;
            }
            var answer = new TaskCompletionSource<PermissionStatus>();
            var app = Android.App.Application.Context.PackageName;
            dialogs.Ask(Dialogs.Text("permission", $"Разрешить приложению «{app}» {What(permission)}?", null, Buttons), line =>
            {
                var chosen = Dialogs.Choose(line, Buttons);
                if (chosen < 0) chosen = Array.IndexOf(new[] { "allow", "deny" }, line.ToLowerInvariant());
                if (chosen < 0) return false;
                answers[permission] = chosen == 0 ? PermissionStatus.Granted : PermissionStatus.Denied;
                if (chosen == 1) refusals[permission] = refusals.GetValueOrDefault(permission) + 1;
                answer.SetResult(answers[permission]);
                return true;
            });
            __result = answer.Task;
            return false;
        }

        static string What(Type permission) => permission.Name switch
        {
            nameof(Permissions.Camera) => "снимать фото и видео",
            nameof(Permissions.StorageRead) or nameof(Permissions.StorageWrite) or nameof(Permissions.Photos)
                or nameof(Permissions.Media) => "доступ к фото и мультимедиа на устройстве",
            _ => "разрешение " + permission.Name,
        };

        static bool Rationale(ref bool __result)
        {
            __result = false;
            return false;
        }

        /// <summary>The app's manifest declares what it asks for (CAMERA, READ_EXTERNAL_STORAGE).</summary>
        static bool Declared() => false;
    }
}
