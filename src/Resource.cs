/*
 * Looks up localized strings in the PrivaLia.AppClient.Resources table of the executing assembly.
 * The shared ResourceManager and culture are created on the first lookup and reused after that.
 * Each String overload fetches a template by key and fills its placeholders with string.Format.
 * ExternalString reads another assembly's table and leaves the shared state alone.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Globalization;
/// <summary>
/// Special put here to deal with reflection problems
/// </summary>
namespace PrivaLia.AppClient
{
    /// <summary>
    /// easy way to get the string in user resource defined in "keys"
    /// </summary>
    class Resource
    {
        public Resource() {}
        #region class scope variables ^_^
        /// <summary>
        /// Stays null until the first String call sets it through InitializeResourceManager.
        /// </summary>
        private static ResourceManager ResManager;
        private static CultureInfo Culture;
        #endregion
        #region Methods
        private static void InitializeResourceManager()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            ResManager = new ResourceManager("PrivaLia.AppClient.Resources", assembly);
			// Lookups use the parent of the assembly's own culture, and a culture that is already
			// set is kept.
			if (Resource.Culture == null)	Culture = new CultureInfo(assembly.GetName().CultureInfo.Parent.ToString());
        }
        public static string String(string key) 
        {
			if (ResManager == null) InitializeResourceManager();
            
			string tmp = string.Empty;
			// Any lookup failure yields an empty string, a missing key too (GetString gives null).
			try
			{ tmp = ResManager.GetString(key, Culture) ?? string.Empty; }
            catch (Exception e)
			{ string s = e.Message; }
            
			return tmp;
        }
        public static string String(string key, string firstVal)
        {
            string tmp = Resource.String(key);
            // A null or empty value skips formatting, so the template comes back with its {0}
            // placeholder still in it.
            if (firstVal != null && firstVal.Length > 0)
            { tmp = string.Format(tmp, firstVal); }
            return tmp;
        }
        public static string String(string key, string firstVal, string secondVal)
        {
            string tmp = Resource.String(key);
            // Formatting happens only when every argument is non-null; one null value returns the
            // unformatted template.
            if (firstVal != null && secondVal != null)
            { tmp = string.Format(tmp, firstVal, secondVal); }
            return tmp;
        }
        public static string String(string key, string firstVal, string secondVal, string thirdVal)
        {
            string tmp = Resource.String(key);
            if (firstVal != null && secondVal != null && thirdVal != null)
            { tmp = string.Format(tmp, firstVal, secondVal, thirdVal); }
            return tmp;
        }
		public static string String(string key, string[] strColl)
		{
			string tmp = Resource.String(key);
			if (strColl != null)
			{ tmp = string.Format(tmp, strColl); }
			return tmp;
		}

		public static string ExternalString(string key, Assembly fromAssembly)
		{
			// Builds a new manager on every call, named from the assembly's simple name plus
			// ".Resources", and uses the same parent-culture rule. Unlike String, lookup errors
			// are not caught here, and a missing key returns null.
			ResourceManager rm = new ResourceManager(fromAssembly.GetName().Name + ".Resources", fromAssembly);
			CultureInfo ci = new CultureInfo(fromAssembly.GetName().CultureInfo.Parent.ToString());
			return rm.GetString(key, ci);
		}
        #endregion
    }
}
