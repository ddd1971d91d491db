/*
 * Loads a desktop test runner by reflection from a separate test-harness assembly, keeps it in a
 * static field and forwards test runs, configuration and the logger to it. RunTest and
 * ShowConfigDialog each try the load while no runner is held, so a failed load is retried on the
 * next call, and that call does nothing after logging. The logger can be set before or after
 * loading: the setter passes it to a loaded runner, and a newly loaded runner gets the stored one.
 */
using System;
using System.Reflection;

namespace PrivaLia.AppClient
{
  public static class TestHarness
  {
    public static PrivaLia.AppEngine.Runtime.API.ITestLogger TestLogger
    {
      get
      {
        return testLogger;
      }

      set
      {
        if (testRunner != null)
          testRunner.TestLogger = value;

        testLogger = value;
      }
    }

    public static void RunTest(string testName)
    {
      if (testRunner == null)
        LoadDesktopTestRunner();

      if (testRunner != null)
        testRunner.RunAllScenarios();
    }

    public static void ShowConfigDialog()
    {
      if (testRunner == null)
        LoadDesktopTestRunner();

      if (testRunner != null)
        testRunner.Configure();
    }

    /// <summary>
    /// Writes to the test logger when one is set, and in every case to the application's error
    /// messages.
    /// </summary>
    private static void LogMessage(string message)
    {
      if (TestLogger != null)
        TestLogger.Message(message);

      PrivaLia.AppClient.Instrumentation.AppClientInstrumentor.AppClientMessages.Error(message);
    }

    private static bool LoadDesktopTestRunner()
    {
      Assembly testHarnessAssembly = null;

      try
      {
        // Assembly.Load resolves by name, and a missing assembly surfaces as an exception caught
        // below.
        testHarnessAssembly = Assembly.Load("PrivaLia.TestHarness");

        if (testHarnessAssembly == null)
        {
          LogMessage("Unable to load the PrivaLia.TestHarness assembly");
          return false;
        }
      }
      catch (Exception ex)
      {
        LogMessage("Unable to load the PrivaLia.TestHarness assembly: " + ex.Message);

        return false;
      }

      try
      {
        // CreateInstance gives null when the type is absent; a type that does not implement the
        // runner interface makes the cast throw, which the general catch logs.
        testRunner = (PrivaLia.AppEngine.Runtime.API.ITestRunner)testHarnessAssembly.CreateInstance("PrivaLia.TestHarness.Desktop.Utility.DesktopTestRunner");
        if (testRunner == null)
        {
          LogMessage("An instance of the DesktopTestRunner class could not be created because it does not exist in the PrivaLia.TestHarness assembly");

          return false;
        }

        // Hands over a logger set before loading, which may be null.
        testRunner.TestLogger = testLogger;
      }
      catch (MissingMethodException ex1)
      {
        LogMessage("An instance of the DesktopTestRunner class could not be created because it does not have a default constructor: " + ex1.Message);

        return false; ;
      }
      catch (Exception ex)
      {
        LogMessage("An instance of the DesktopTestRunner class could not be created: " + ex.Message);

        return false;
      }

      return true;
    }

    /// <summary>
    /// Null until a load succeeds and never cleared afterwards, so later calls reuse the same
    /// runner.
    /// </summary>
    private static PrivaLia.AppEngine.Runtime.API.ITestRunner testRunner;
    private static PrivaLia.AppEngine.Runtime.API.ITestLogger testLogger;
  }
}
