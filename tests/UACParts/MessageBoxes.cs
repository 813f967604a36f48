/*
 * Runs an action that shows a modal box and returns the box's text: a form timer polls the open
 * forms every 100 ms while the box is up, reads the non-public UIAMessage of the form named
 * MessageBoxForm, and closes it so the action can return.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.UACParts
{
    /// <summary>Reads and closes the message box an action shows (Mono's message box form).</summary>
    internal static class MessageBoxes
    {
        public static string TextShownBy(Action action)
        {
            string text = null;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == "MessageBoxForm");
                    if (box == null)
                        return;
                    text = (string)box.GetType().GetProperty("UIAMessage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                    box.Close();
                };
                timer.Start();
                action();
            }
            // Stays null when the action returned without showing a box.
            return text;
        }
    }
}
