/*
 * Loads objects by reflection from the application assembly that CVEngine supplies, in two ways.
 * One scans every type in the assembly for direct subclasses of a base type and instantiates each.
 * The other builds a fully qualified name from a format constant and creates that one type by
 * name, ignoring case. Failures are logged through AppClientInstrumentor and turned into null
 * results instead of thrown exceptions, except in GetAppServerSettings. The class keeps no state,
 * and every lookup constructs a new object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Collections.ObjectModel;

using PrivaLia.Application;
using PrivaLia.Application.Reports;
using PrivaLia.AppEngine.IView;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUIWinForm;
using PrivaLia.AppClient.Instrumentation;

namespace PrivaLia.AppClient
{
    public sealed class BindersAssemblyManager
    {
        #region fields

        /// <summary>
        /// Each constant is a composite format whose {0} is replaced by a name; for example,
        /// GetCatalogGroup("Main") asks for "PrivaLia.AppUICommon.Catalogs.Main".
        /// </summary>
        private const string BindersNamespacePrefix = "PrivaLia.AppUICommon.Binders.{0}";
        private const string CatalogsNamespacePrefix = "PrivaLia.AppUICommon.Catalogs.{0}";
        private const string BinderClassNamePrefix = "Binder_{0}";
        private const string SheetClassNamePrefix = "PrivaLia.AppClient.Sheet_{0}";

        #endregion
        #region private ctor

        /// <summary>
        /// Only static members are used, and the private constructor prevents instances.
        /// </summary>
        private BindersAssemblyManager()
        {
        }

        #endregion
        #region public methods

        /// <summary>
        /// Gets all app sheets available 
        /// </summary>
        public static CVCatalogGroup[] GetAllAppCatalogGroups()
        {
            try
            {
                // Any exception from fetching the assembly or listing its types, such as a
                // type-load failure, falls into the catch below.
                Assembly appAssembly = CVEngine.Instance.GetApplicationAssembly(false);
                Type[] types = appAssembly.GetTypes();
                ArrayList objects = new ArrayList();

                foreach (Type type in types)
                {
                    // This is an exact base-type match, so a class that inherits from a
                    // CVCatalogGroup subclass rather than from CVCatalogGroup itself is skipped.
                    if (type.BaseType == typeof(CVCatalogGroup))
                    {
                        string typeStr = type.ToString();
                        // ToString gives the namespace-qualified type name. A type that cannot be
                        // created is logged and skipped, so the other groups are still returned.
                        object newObject = CreateInstance(appAssembly, typeStr);

                        if (newObject != null)
                        {
                            objects.Add(newObject);
                        }
                        else
                        {
                            AppClientInstrumentor.AppClientMessages.Error(string.Format("Unable to instantiate {0}.", typeStr));
                        }
                    }
                }

                // The result is a typed array, and it is empty when no type matches.
                return (CVCatalogGroup[])objects.ToArray(typeof(CVCatalogGroup));
            }
            catch (Exception ex)
            {
                AppClientInstrumentor.AppClientMessages.Error(string.Format("Unable to open application catalogs.  " +
                    "Try updating the PrivaLia.Application.dll.{0}Error: {1}", Environment.NewLine, ex.Message));
            }

            // Null is reached only through the catch, which lets callers tell a failed load (null)
            // from an assembly with no catalog groups (empty array).
            return null;
        }

        /// <summary>
        /// Gets a current instance of an app binder 
        /// </summary>
        public static CVBinder GetBinder(string binderClassName)
        {
            // The name is used as a class name inside the binders namespace. A failed creation, or
            // an object that is not a CVBinder, gives null.
            object binder = GetObjectByName(string.Format(BindersNamespacePrefix, binderClassName));

            if (binder is CVBinder)
            {
                return binder as CVBinder;
            }

            return null;

        }

        /// <summary>
        /// Builds the class name from a binder object type name.
        /// </summary>
        public static string GetBinderClassName(string binderObjectName)
        {
            // No namespace is added. "Orders" becomes "Binder_Orders", and GetBinder then turns it
            // into "PrivaLia.AppUICommon.Binders.Binder_Orders".
            return string.Format(BinderClassNamePrefix, binderObjectName);

        }

        /// <summary>
        /// Builds the class name from a sheet object type name.
        /// </summary>
        public static string GetSheetClassName(string sheetObjectName)
        {
            // For example, "Main" becomes "PrivaLia.AppClient.Sheet_Main", a fully qualified name
            // suitable for GetSheet.
            return string.Format(SheetClassNamePrefix, sheetObjectName);

        }

        /// <summary>
        /// Gets a current instance of an app catalog group 
        /// </summary>
        public static CVCatalogGroup GetCatalogGroup(string catalogGroupClassName)
        {
            object catalogGroup = GetObjectByName(string.Format(CatalogsNamespacePrefix, catalogGroupClassName));

            if (catalogGroup is CVCatalogGroup)
            {
                return catalogGroup as CVCatalogGroup;
            }

            return null;
        }

        /// <summary>
        /// Gets a current instance of an app sheet 
        /// </summary>
        public static Sheet GetSheet(string sheetClassName)
        {
            // The name is passed unchanged, so it must already be fully qualified, as
            // GetSheetClassName produces.
            object sheet = GetObjectByName(sheetClassName);

            if (sheet is Sheet)
            {
                return sheet as Sheet;
            }

            return null;
        }

        /// <summary>
        /// Gets a current instance of the app filter collection 
        /// </summary>
        public static AppFilterCollection GetFilterCollection()
        {
            object filterCollection = GetObjectByName("PrivaLia.CVFilterCollection");

            // The result is null when creation fails or when the created object is not an
            // AppFilterCollection.
            return filterCollection as AppFilterCollection;
        }

        public static CVReport GetReport(string reportClassName)
        {
            // A new AppReportsManager is created on each call, and report instantiation is left to
            // it.
            AppReportsManager appReportsManager = new AppReportsManager();
            return appReportsManager.InstantiateReport(reportClassName);
        }

        /// <summary>
        /// This method has no catch of its own, so an exception from the assembly lookup reaches
        /// the caller before either out parameter is assigned.
        /// </summary>
        public static void GetAppServerSettings(out Collection<string> hostNames, out Collection<int> ports)
        {
            Assembly appAssembly = CVEngine.Instance.GetApplicationAssembly(false);

            // Both collections start empty, so a missing settings object or assembly still leaves
            // the caller with non-null, empty collections.
            hostNames = new Collection<string>();
            ports = new Collection<int>();

            object appServerSettings = GetObjectByName("PrivaLia.AppServerSettings");

            if (appServerSettings != null && appAssembly != null)
            {
                Type appServerSettingsType = appAssembly.GetType("PrivaLia.AppServerSettings");

                PropertyInfo hostNameProp = appServerSettingsType.GetProperty("HostNames");
                // A missing property gives null through ?. and leaves the collection empty. The
                // value must be exactly a List<string>, or the as cast also gives null.
                List<string> hostName = hostNameProp?.GetValue(appServerSettings, null) as List<string>;
                if (hostName != null)
                {
                    // Elements are copied into the caller's collection one by one. Hosts and ports
                    // are filled independently, so their counts can differ.
                    for (int i = 0; i < hostName.Count; i++)
                    {
                        hostNames.Add(hostName[i]);
                    }
                }

                PropertyInfo portProp = appServerSettingsType.GetProperty("Ports");
                List<int> appServerPort = portProp?.GetValue(appServerSettings, null) as List<int>;
                if (appServerPort != null)
                {
                    for (int i = 0; i < appServerPort.Count; i++)
                    {
                        ports.Add(appServerPort[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Gets all app components available 
        /// </summary>
        public static List<AppComponents> GetAppComponents()
        {
            try
            {
                Assembly appAssembly = CVEngine.Instance.GetApplicationAssembly(false);
                Type[] types = appAssembly.GetTypes();
                List<AppComponents> appComponents = new List<AppComponents>();

                foreach (Type type in types)
                {
                    // The same direct-subclass rule as for catalog groups applies here.
                    if (type.BaseType == typeof(AppComponents))
                    {
                        string typeStr = type.ToString();
                        object newObject = CreateInstance(appAssembly, typeStr);
                        if (newObject != null)
                        {
                            appComponents.Add(newObject as AppComponents);
                        }
                        else
                        {
                            AppClientInstrumentor.AppClientMessages.Error(string.Format("Unable to instantiate {0}.", typeStr));
                        }
                    }
                }

                return appComponents;
            }
            catch (Exception ex)
            {
                AppClientInstrumentor.AppClientMessages.Error(string.Format("Unable to open application components.  " +
                    "Try updating the PrivaLia.Application.dll.{0}Error: {1}", Environment.NewLine, ex.Message));
            }

            // As above, null signals a failure, while an empty list means no component types were
            // found.
            return null;
        }
        #endregion

        #region private methods

        /// <summary>
        /// The new instance of the type, or null when it cannot be created (an abstract type or a
        /// failing constructor).
        /// </summary>
        private static object CreateInstance(Assembly appAssembly, string typeName)
        {
            try
            {
                // When the type is not found, this overload returns null instead of throwing. The
                // name match is case-sensitive.
                return appAssembly.CreateInstance(typeName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static object GetObjectByName(string name)
        {
            try
            {
                Assembly appAssembly = CVEngine.Instance.GetApplicationAssembly(false);
                // Because ignoreCase is true, "privalia.appserversettings" would also match.
                return appAssembly.CreateInstance(name, true);
            }
            catch (System.Reflection.TargetInvocationException re)
            {
                // A constructor that throws arrives wrapped in a TargetInvocationException, so the
                // inner exception's message is the one logged.
                AppClientInstrumentor.AppClientMessages.Error(string.Format("Unable to instantiate {0}. {1}", name, re.InnerException.Message));
            }
            catch (System.IO.FileNotFoundException fe)
            {
                // The file-not-found message is logged as it stands, without the requested name.
                AppClientInstrumentor.AppClientMessages.Error(fe.Message);
            }
            catch (Exception ex)
            {
                AppClientInstrumentor.AppClientMessages.Error(string.Format("Unable to instantiate {0}. {1}", name, ex.Message));
            }

            return null;
        }

        #endregion
    }
}
