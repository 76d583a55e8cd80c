/*
 * Lets a test run code that blocks on modal message boxes. A WinForms timer keeps ticking on the
 * UI thread while each box's own modal loop runs, so it can record the box's text and close it,
 * letting the action return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PrefDataImporter.Tests
{
    /// <summary>
    /// Runs code that shows modal message boxes, closing each one and keeping its text.
    /// </summary>
    internal static class Dialogs
    {
        public static List<string> Run(Action action)
        {
            var texts = new List<string>();
            var closed = new HashSet<Form>();
            using (var timer = new Timer { Interval = 20 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // A box is recognised by a private instance field msgbox_text, read by
                        // reflection; forms lacking it are left open.
                        var text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        // The set keeps a box that is still closing on a later tick from being
                        // recorded twice.
                        if (text == null || !closed.Add(form))
                            continue;
                        texts.Add((string)text.GetValue(form));
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }
    }
}
