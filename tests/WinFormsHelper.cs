using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Reaches a form's private parts as its own handlers do, and answers the modal windows an action opens.
    /// </summary>
    public static class WinFormsHelper
    {
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>
        /// Presses and releases the left mouse button at a point of the control, as the control's own
        /// mouse handling sees a user's click (the press captures the mouse, as the window system's does).
        /// </summary>
        public static void MouseClick(Control control, int x, int y)
        {
            control.Capture = true;
            foreach (var name in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
            {
                control.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(MouseEventArgs) }, null)
                    .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Runs the action and answers the file dialog it opens as a user does: the name into the dialog's
        /// name box, then its Open or Save button.
        /// </summary>
        public static void AnswerFileDialog(Action action, string fileName)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.AcceptButton != null);
                if (dialog == null) return;
                timer.Stop();
                Descendants(dialog).OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.TabIndex == 1).Text = fileName;
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
            }
            Application.DoEvents();
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        /// <summary>
        /// Runs the action and closes each modal window it opens; returns those windows.
        /// </summary>
        public static List<Form> CloseModals(Action action)
        {
            var closed = new List<Form>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    closed.Add(form);
                    form.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
            }
            return closed;
        }
    }
}
