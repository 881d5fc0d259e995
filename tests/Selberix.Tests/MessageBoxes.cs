using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Selberix.Tests
{
    /// <summary>
    /// Closes each message box the add-in shows, as a user would, and keeps its text, so that a test reaching a
    /// MessageBox.Show does not block. Use: <c>using (var boxes = new MessageBoxes()) { ...; Assert.Contains(..., boxes.Texts); }</c>
    /// </summary>
    public sealed class MessageBoxes : IDisposable
    {
        public readonly List<string> Texts = new List<string>();

        public MessageBoxes()
        {
            Application.Idle += Close;
        }

        private void Close(object sender, EventArgs e)
        {
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                Texts.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                form.Close();
            }
        }

        public void Dispose()
        {
            Application.Idle -= Close;
        }
    }
}
