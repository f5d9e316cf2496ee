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
  /// a user would: controls found by name, message boxes answered. An exception that reaches the
  /// message loop fails the test.
  /// </summary>
  public static class Ui
  {
    public static void Run(Action action)
    {
      Exception error = null;
      ThreadExceptionEventHandler unhandled = (sender, e) => error = error ?? e.Exception;
      Thread thread = new Thread(() =>
      {
        try { action(); }
        catch (Exception ex) { error = ex; }
      });
      thread.SetApartmentState(ApartmentState.STA);
      Application.ThreadException += unhandled;
      thread.Start();
      bool finished = thread.Join(TimeSpan.FromMinutes(4));
      Application.ThreadException -= unhandled;
      if (!finished) throw new TimeoutException("UI thread did not finish");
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

    /// <summary>
    /// Clicks a menu item of a form, as a user picks it from the menu.
    /// </summary>
    public static void Menu(Form form, string item)
    {
      Field<ToolStripMenuItem>(form, item).PerformClick();
    }

    public static T Field<T>(object owner, string name)
    {
      for (Type type = owner.GetType(); type != null; type = type.BaseType)
      {
        FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        if (field != null) return (T)field.GetValue(owner);
      }
      throw new MissingFieldException(owner.GetType().Name, name);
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
    /// Acts on each dialog of a type once it is open, as a user would; the action runs inside the
    /// dialog's modal loop.
    /// </summary>
    public sealed class OnDialog<T> : IDisposable where T : Form
    {
      private readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer { Interval = 200 };
      private readonly HashSet<Form> m_seen = new HashSet<Form>();
      public Exception Error;

      public OnDialog(Action<T> action)
      {
        m_timer.Tick += delegate
        {
          foreach (T form in Application.OpenForms.OfType<T>().ToList())
          {
            if (!form.Visible || !m_seen.Add(form)) continue;
            T dialog = form;
            dialog.BeginInvoke(new Action(() =>
            {
              try { action(dialog); }
              catch (Exception ex) { Error = ex; dialog.Close(); }
            }));
          }
        };
        m_timer.Start();
      }

      public int Count { get { return m_seen.Count; } }

      public void Dispose()
      {
        m_timer.Stop();
        m_timer.Dispose();
        if (Error != null) throw new Exception("dialog step failed: " + Error.Message, Error);
      }
    }

    /// <summary>
    /// Picks a file in an open file dialog once it shows.
    /// </summary>
    public static System.Windows.Forms.Timer PickFile(FileDialog dialog, string path)
    {
      var timer = new System.Windows.Forms.Timer { Interval = 200 };
      timer.Tick += delegate
      {
        Form form = Field<Form>(dialog, "form");
        if (form == null || !form.Visible) return;
        timer.Stop();
        Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
        Field<Button>(dialog, "openSaveButton").PerformClick();
      };
      timer.Start();
      return timer;
    }
  }
}
