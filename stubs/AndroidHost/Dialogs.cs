// Stand-in for Android's dialogs, not the real ones: an alert, action sheet or prompt the app shows is
// printed, and the next line the user types answers it. Questions asked meanwhile wait their turn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace AndroidHost
{
    sealed class Dialogs
    {
        readonly Queue<(string Question, Func<string, bool> Answer)> pending = new Queue<(string, Func<string, bool>)>();

        public bool Waiting => pending.Count > 0;

        /// <summary>Shows <paramref name="question"/>; <paramref name="answer"/> gets the next line and returns false to ask again.</summary>
        public void Ask(string question, Func<string, bool> answer)
        {
            pending.Enqueue((question, answer));
            if (pending.Count == 1) Console.WriteLine(question);
        }

        public void Answer(string line)
        {
            var (question, answer) = pending.Peek();
            if (!answer(line))
            {
                Console.WriteLine(question);
                return;
            }
            pending.Dequeue();
            if (pending.Count > 0) Console.WriteLine(pending.Peek().Question);
        }

        /// <summary>MAUI's DisplayAlert: true for the accept button.</summary>
        public Task<bool> Alert(Page page, AlertArguments args)
        {
            var result = new TaskCompletionSource<bool>();
            var buttons = args.Accept == null ? new[] { args.Cancel } : new[] { args.Accept, args.Cancel };
            Ask(Text("alert", args.Title, args.Message, buttons), line =>
            {
                var chosen = Choose(line, buttons);
                if (chosen < 0) return false;
                result.SetResult(args.Accept != null && chosen == 0);
                return true;
            });
            return result.Task;
        }

        /// <summary>MAUI's DisplayActionSheet: the text of the chosen button.</summary>
        public Task<string> ActionSheet(Page page, ActionSheetArguments args)
        {
            var result = new TaskCompletionSource<string>();
            var buttons = (args.Buttons ?? Enumerable.Empty<string>()).Append(args.Destruction).Append(args.Cancel)
                .Where(b => b != null).ToArray();
            Ask(Text("action sheet", args.Title, null, buttons), line =>
            {
                var chosen = Choose(line, buttons);
                if (chosen < 0) return false;
                result.SetResult(buttons[chosen]);
                return true;
            });
            return result.Task;
        }

        /// <summary>MAUI's DisplayPrompt: the typed text, or null for Cancel (an empty line).</summary>
        public Task<string> Prompt(Page page, PromptArguments args)
        {
            var result = new TaskCompletionSource<string>();
            var hint = $"(type the text for \"{args.Accept}\", or an empty line for \"{args.Cancel}\"";
            if (!string.IsNullOrEmpty(args.InitialValue)) hint += $"; the field holds \"{args.InitialValue}\"";
            if (!string.IsNullOrEmpty(args.Placeholder)) hint += $"; placeholder \"{args.Placeholder}\"";
            Ask(Text("prompt", args.Title, args.Message, null) + "\n  " + hint + ")", line =>
            {
                result.SetResult(line.Length == 0 ? null : line);
                return true;
            });
            return result.Task;
        }

        internal static string Text(string kind, string title, string message, string[] buttons)
        {
            var text = $"[android {kind}] {title}";
            if (!string.IsNullOrEmpty(message)) text += "\n  " + message.Replace("\n", "\n  ");
            if (buttons != null)
                text += "\n  answer: " + string.Join("   ", buttons.Select((b, i) => $"{i + 1} = {b}"));
            return text;
        }

        /// <summary>The index of the button named by its number or its text; -1 for none.</summary>
        internal static int Choose(string line, string[] buttons)
        {
            if (int.TryParse(line, out var n) && n >= 1 && n <= buttons.Length) return n - 1;
            return Array.FindIndex(buttons, b => string.Equals(b, line, StringComparison.OrdinalIgnoreCase));
        }
    }
}
