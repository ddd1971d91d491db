using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using PrivaLia.AppClient.UI;
using PrivaLia.AppClient.Instrumentation;
using PrivaLia.Config;
using PrivaLia.Utility;
using PrivaLia.Utility.Instrumentation;

namespace PrivaLia.AppClient
{
    /// <summary>
    /// Keeps a per-install copy of the exe's config under the common application data folder, so
    /// settings are read from and saved to a location outside the install folder.
    /// </summary>
    public class PrivaLiaConfigurationManager
    {
        private const string USER_CONFIG_FILE_NAME = "user.config";
        private const string CONFIG_FILE_EXTENSION = ".config";

        #region Private Variables

        private static Configuration configuration;
        private static AppSettingsSection appSettings;

        #endregion

        #region Methods

        /// <summary>
        /// Builds the path from the exe folder taken relative to Program Files, or to its drive
        /// root otherwise, and places it under common application data. All paths are lower-cased
        /// first.
        /// </summary>
        private static void Initialize()
        {
            try
            {
                //Get the config file path.
                string userConfigFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToLower();
                
                //Append the portion of the exe path that starts with the program files folder.
                string exePath = Assembly.GetExecutingAssembly().Location.ToLower();

                string programFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToLower();

                if (exePath.StartsWith(programFilesPath))
                {
                    string fullPath = Path.GetDirectoryName(exePath);
                    string partialPath = fullPath.Substring(programFilesPath.Length, 
                        fullPath.Length - programFilesPath.Length);
                    
                    // Here partialPath starts with a separator, so plain concatenation is used;
                    // Path.Combine would treat it as rooted and drop the prefix.
                    userConfigFilePath += partialPath;
                }
                else
                {
                    //Locate the path root, e.g. "C:\"
                    string rootPath = Path.GetPathRoot(exePath);

                    // remove the root path from the directory path
                    string dirPath = Path.GetDirectoryName(exePath);
                    string partialPath = dirPath.ToLower().Substring(rootPath.Length,
                        dirPath.Length - rootPath.Length);

                    // After the root is removed, partialPath has no leading separator, so Combine
                    // joins it correctly.
                    userConfigFilePath = Path.Combine(userConfigFilePath, partialPath);
                }
                //Append the user config file spec
                userConfigFilePath = Path.Combine(userConfigFilePath, USER_CONFIG_FILE_NAME);
                
                //If the local user config file does not exist, copy the exe file configuration 
                //to the common application data path
                if (!File.Exists(userConfigFilePath))
                {
                    // First run only: the folder is created and the exe's config copied. An
                    // existing user.config is never overwritten, and if there is no exe config, no
                    // file is copied.
                    if (!Directory.Exists(Path.GetDirectoryName((userConfigFilePath))))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(userConfigFilePath));
                    }

                    if (File.Exists(exePath + CONFIG_FILE_EXTENSION))
                    {
                        File.Copy(exePath + CONFIG_FILE_EXTENSION, userConfigFilePath);
                    }
                }

                //Open the user config file as exe config file - this is done because .net
                //assigns an assembly specific path even if you use user level
                ExeConfigurationFileMap map = new ExeConfigurationFileMap();
                map.ExeConfigFilename = userConfigFilePath;

                // On failure a fatal dialog is shown and the error logged; appSettings stays null,
                // so the next access tries again.
                configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                appSettings = (AppSettingsSection)configuration.GetSection("appSettings");
            }
            catch (Exception e)
            {
                FatalExceptionForm exceptionForm = new FatalExceptionForm(e);
                exceptionForm.ShowDialog();

                //notify subscribers of error
                AppClientInstrumentor.AppClientMessages.Error(e, e.Message, EventNotifyFlags.None);
            }
        }


        #endregion

        #region Properties

        /// <summary>
        /// Function will return the settings section from the app settings. 
        /// It intialzes the appsettings for the first time when it is called
        /// The appsettings is read from the local settings file
        /// </summary>
        public static AppSettingsSection AppSettings
        {
            get
            {
                // initialize the appsettings for the first time
                if (appSettings == null)
                {
                    // Initialization is lazy and not locked; callers get null if it failed.
                    Initialize();
                }

                //return the appsettings
                return appSettings;
            }
        }

        #endregion

        #region Public Methodss

        /// <summary>
        /// Only ConfigurationErrorsException is caught here; other exceptions reach the caller.
        /// </summary>
        public static void Save(ConfigurationSaveMode saveMode)
        {
            try
            {
                if (configuration == null)
                {
                    Initialize();
                }
                
                // Mono's Modified and Minimal modes write only what changed since the last save and
                // drop every other setting from the file, so the whole configuration is written.
                // A configuration that could not be opened (Initialize showed why) is not saved.
                configuration?.Save(ConfigurationSaveMode.Full);
            }
            catch (ConfigurationErrorsException ex)
            {
                FatalExceptionForm exceptionForm = new FatalExceptionForm(ex);
                exceptionForm.ShowDialog();

                //notify subscribers of error
                AppClientInstrumentor.AppClientMessages.Error(ex, ex.Message, EventNotifyFlags.None);
            }
        }
        #endregion
    }
}
