using System;
using System.IO;
using System.Text;
using System.IO.Pipes;
using System.Threading;
using PrivaLia.AppClient.Instrumentation;
using PrivaLia.Utility;
using PrivaLia.AppEngine.Runtime;
using System.Windows.Forms;

namespace PrivaLia.AppClient.Automation
{
  /// <summary>
  /// Provides a mechanism to call methods to control the state of the application
  /// </summary>
  public class DesktopAutomationServer
  {
    /// <summary>
    /// Gets the name of the named pipe for the current user
    /// </summary>
    public static string GetPipeName()
    {
      // The user name is part of the pipe name, so each user on a machine gets a separate pipe.
      return @"\\PrivaLia\Desktop\Automation\" + Environment.UserName;
    }

    /// <summary>
    /// Constructs a server that will listen for commands that need to perform actions on the desktop application
    /// </summary>
    /// <param name="mainForm">The main form of the application</param>
    public DesktopAutomationServer(Form mainForm)
    {
      this.mainForm = mainForm;

      // Stops the listener when the main form closes, so the worker does not invoke onto a form
      // that is going away.
      mainForm.FormClosing += OnMainFormClosing;
    }

    /// <summary>
    /// Starts the AutomationServer object
    /// </summary>
    public void Start()
    {
      done = false;

      try
      {
        // A background thread, so the process can still exit while this thread is blocked waiting
        // for a client.
        Thread worker = new Thread(new ThreadStart(HandleRequests));

        worker.IsBackground = true;

        worker.Start();
      }
      catch (Exception ex)
      {
        AppClientInstrumentor.AppClientMessages.Error(ex);
      }
    }

    /// <summary>
    /// Shuts down the worker thread that is handling the named pipes for requests
    /// </summary>
    public void Stop()
    {
      // done must be set before the pipe is closed. The worker's wait then fails, and it leaves
      // the loop instead of creating a new pipe.
      done = true;

      this.mainForm = null;

      try
      {
        ClosePipe();
      }
      catch (Exception ex)
      {
        AppClientInstrumentor.AppClientMessages.Error(ex);
      }
    }

    private void OnMainFormClosing(object sender, FormClosingEventArgs e)
    {
      Stop();

      this.mainForm = null;
    }

    private void HandleRequests()
    {
      while (!done)
      {
        StringBuilder buffer = new StringBuilder();

        try
        {
          // A new server instance is created for each request and closed after it. The last
          // argument lets up to 254 instances share this name.
          pipeServer = new NamedPipeServerStream(GetPipeName(), PipeDirection.In, 254);

          // Stop may have run between the loop check and here: the new pipe is closed too.
          if (done)
          {
            ClosePipe();
            break;
          }

          // Blocks until a client connects. When Stop closes the pipe from another thread, this
          // throws, and that is how the loop ends.
          pipeServer.WaitForConnection();
        }
        catch (Exception ex)
        {
          // This is the normal termination path

          AppClientInstrumentor.AppClientMessages.Information(ex.Message);

          ClosePipe();

          break;
        }

        try
        {
          // Reads until the client closes its end. Lines are joined without separators, so line
          // breaks in the XML are dropped.
          using (StreamReader reader = new StreamReader(pipeServer))
          {
            string line;

            while ((line = reader.ReadLine()) != null)
              buffer.Append(line);
          }

          DoRequest(buffer.ToString());
        }
        catch (Exception ex)
        {
          AppClientInstrumentor.AppClientMessages.Error(ex);
        }
        finally
        {
          // The worker thread ends the process on an exception it does not catch.
          try
          {
            ClosePipe();
          }
          catch (Exception ex)
          {
            AppClientInstrumentor.AppClientMessages.Information(ex.Message);
          }
        }
      }
    }

    private void ClosePipe()
    {
      // Stop and the worker both close the pipe: only the one that takes it from the field closes it.
      NamedPipeServerStream pipe = Interlocked.Exchange(ref pipeServer, null);

      if (pipe != null)
      {
        if (pipe.IsConnected)
          pipe.Disconnect();

        pipe.Close();
        pipe.Dispose();
      }
    }

    private void DoRequest(string buffer)
    {
      try
      {
        // A null result is ignored. Deserialization errors are logged and the request is dropped.
        ActivateBinderRequest request = (ActivateBinderRequest)XmlUtil.Deserialize(buffer, typeof(ActivateBinderRequest));

        if (request == null)
          return;

        // mainForm is null after Stop or after the form starts closing, and then requests are
        // dropped.
        if (this.mainForm != null)
        {
          if (this.mainForm.InvokeRequired)
          {
            // Requests arrive on the worker thread, so UI work is marshalled to the form's thread.
            // Invoke blocks the worker until it finishes, so the next request waits.
            this.mainForm.Invoke(new MethodInvoker(() =>
            {
              if (this.mainForm.WindowState == FormWindowState.Minimized)
                this.mainForm.WindowState = FormWindowState.Normal;

              this.mainForm.Activate();

              CVEngine.Instance.ExpressLib.GoToSheet(request.BinderName, request.SheetName, request.TableName, request.FieldName, request.FieldValue);
            }));
          }
          else
          {
            this.mainForm.Activate();

            CVEngine.Instance.ExpressLib.GoToSheet(request.BinderName, request.SheetName, request.TableName, request.FieldName, request.FieldValue);
          }
        }
      }
      catch (Exception ex)
      {
        AppClientInstrumentor.AppClientMessages.Error(ex);
      }
    }

    private NamedPipeServerStream pipeServer;

    private Form mainForm;

    private volatile bool done;
  }
}
