using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace LORRIRIA.Tests
{
  /// <summary>
  /// Runs form code on its own thread with a message loop, as the program does, and drives it as
  /// a user would: controls found by name, message boxes answered.
  /// </summary>
  public static class Ui
  {
    public static void Run(Action action)
    {
      Exception error = null;
      Thread thread = new Thread(() =>
      {
        try { action(); }
        catch (Exception ex) { error = ex; }
      });
      thread.SetApartmentState(ApartmentState.STA);
      thread.Start();
      if (!thread.Join(TimeSpan.FromMinutes(4))) throw new TimeoutException("UI thread did not finish");
      if (error != null) throw new Exception("UI failure: " + error.Message, error);
    }

    /// <summary>
    /// Pumps messages until the condition holds; false when the time runs out.
    /// </summary>
    public static bool WaitUntil(Func<bool> condition, double seconds = 15)
    {
      DateTime end = DateTime.Now.AddSeconds(seconds);
      while (DateTime.Now < end)
      {
        Application.DoEvents();
        if (condition()) return true;
        Thread.Sleep(20);
      }
      Application.DoEvents();
      return condition();
    }

    public static T Find<T>(Control root, string name) where T : Control
    {
      return root.Controls.Find(name, true).OfType<T>().First();
    }

    /// <summary>
    /// Clicks a control that has no PerformClick, such as a label.
    /// </summary>
    public static void Click(Control control)
    {
      typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
    }

    public static T Field<T>(object owner, string name)
    {
      return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    /// <summary>
    /// Answers each message box the code under test shows, in turn, and records its text.
    /// </summary>
    public sealed class MessageBoxes : IDisposable
    {
      private readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer { Interval = 100 };
      private readonly Queue<DialogResult> m_answers;
      private readonly HashSet<Form> m_answered = new HashSet<Form>();
      public readonly List<string> Texts = new List<string>();

      public MessageBoxes(params DialogResult[] answers)
      {
        m_answers = new Queue<DialogResult>(answers);
        m_timer.Tick += delegate
        {
          foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
          {
            if (form.GetType().Name != "MessageBoxForm" || !form.Visible || !m_answered.Add(form)) continue;
            Texts.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
            form.DialogResult = m_answers.Count > 0 ? m_answers.Dequeue() : DialogResult.OK;
          }
        };
        m_timer.Start();
      }

      public void Dispose()
      {
        m_timer.Stop();
        m_timer.Dispose();
      }
    }

    /// <summary>
    /// Runs an action once the modal loop of a dialog is running.
    /// </summary>
    public static void WhenShown(Form dialog, Action action)
    {
      dialog.Shown += delegate { dialog.BeginInvoke(action); };
    }
  }
}
