/*
 * Reads and edits the IIS handler list in system.webServer/handlers through
 * Microsoft.Web.Administration, at the location given by siteName. An instance loads the
 * collection once in its constructor and answers lookups from it. The static GetPos and Add open
 * their own ServerManager, and Add writes its insertion back with CommitChanges. Lookups match
 * attribute values exactly and return -1 or an empty string when nothing matches.
 */
using Microsoft.Web.Administration;
using System;
using System.Linq;
using System.Text;
using System.Management;
using System.Security.Principal;
using System.Windows.Forms;

namespace GARLATOR
{
    class HandlerMapping
    {
        /// <summary>
        /// Kept for the object's lifetime; every instance lookup reads _handlersCollection, which
        /// is loaded from it at construction.
        /// </summary>
        ServerManager _serverManager = null;
        Configuration _siteConfig = null;
        ConfigurationElementCollection _handlersCollection = null;
        ConfigurationSection _handlersSection = null;
        string _siteName = "";

        public HandlerMapping(string siteName = "")
        {
            _siteName = siteName;
            _serverManager = new ServerManager();
            _siteConfig = _serverManager.GetApplicationHostConfiguration();
            _handlersSection = _siteConfig.GetSection("system.webServer/handlers", siteName);
            _handlersCollection = _handlersSection.GetCollection();
        }

        /// <summary>
        /// Kontrollera samtliga scriptprocessors i samlingen
        /// </summary>
        public string CheckScriptProcessorPaths()
        {
            StringBuilder sbErrMsg = new StringBuilder();

            foreach (ConfigurationElement configurationElement in _handlersCollection)
            {
                // Only handlers with a scriptProcessor are checked. Environment variables such as
                // %windir% are expanded first, so the expanded path is what gets tested.
                string sp = ObjectExt.GetSafeString(configurationElement.Attributes["scriptProcessor"].Value);
                if (StringExt.IsEmpty(sp))
                    continue;
                sp = Environment.ExpandEnvironmentVariables(sp);
                // A doubled backslash found by StringExt.Find marks the path as bad. Messages are
                // appended with no separator, and an empty result means no bad path was found.
                if (StringExt.Find(sp, @"\\", 2) >= 0)
                {
                    string name = ObjectExt.GetSafeString(configurationElement.Attributes["name"].Value);
                    sbErrMsg.AppendFormat("{0} Felaktig sökväg: {1}", name, sp);
                }
            }
            return sbErrMsg.ToString();
        }

        public static int GetPos(string path, string type, ConfigurationElementCollection handlersCollection)
        {
            int pos = -1;
            foreach (ConfigurationElement configurationElement in handlersCollection)
            {
                // Equals here is ordinal and case-sensitive, and the first element matching both
                // path and type wins.
                if (((string)configurationElement.Attributes["path"].Value).Equals(path)
                    && ((string)configurationElement.Attributes["type"].Value).Equals(type))
                {
                    pos = handlersCollection.IndexOf(configurationElement);
                    break;
                }
            }
            return pos;
        }

        public static string GetName(string path, string type, ConfigurationElementCollection handlersCollection)
        {
            string name = "";
            foreach (ConfigurationElement configurationElement in handlersCollection)
            {
                if (((string)configurationElement.Attributes["path"].Value).Equals(path)
                    && ((string)configurationElement.Attributes["type"].Value).Equals(type))
                {
                    name = (configurationElement.Attributes["name"].Value).ToString();
                    break;
                }
            }
            return name;
        }

        public static int GetPos(string name, ConfigurationElementCollection handlersCollection)
        {
            int pos = -1;
            foreach (ConfigurationElement ce in handlersCollection)
                if (((string)ce.Attributes["name"].Value).Equals(name))
                {
                    pos = handlersCollection.IndexOf(ce);
                    break;
                }
            return pos;
        }

        /// <summary>
        /// Opens and disposes its own ServerManager, so it needs no instance but reads the
        /// configuration anew on every call.
        /// </summary>
        public static int GetPos(string name, string siteName = "")
        {
            int pos = -1;
            using (ServerManager serverManager = new ServerManager())
            {
                Configuration siteConfig = serverManager.GetApplicationHostConfiguration();
                var handlersSection = siteConfig.GetSection("system.webServer/handlers", siteName);
                var handlersCollection = handlersSection.GetCollection();
                pos = GetPos(name, handlersCollection);
            }
            return pos;
        }

        /// <summary>
        /// A one-argument call resolves here rather than to the static GetPos(name, siteName),
        /// because C# prefers the overload that needs no default argument.
        /// </summary>
        public int GetPos(string name)
        {
            return GetPos(name, _handlersCollection);
        }

        /// <summary>
        /// Named GetPos2 because an instance GetPos(string, string) would clash with the static
        /// GetPos(string name, string siteName) signature.
        /// </summary>
        public int GetPos2(string path, string type)
        {
            return GetPos(path, type, _handlersCollection);
        }

        public string GetName(string path, string type)
        {
            return GetName(path, type, _handlersCollection);
        }

        public bool Exists(string path, string type)
        {
            return (GetPos(path, type, _handlersCollection) != -1);
        }

        public int Count
        {
            get { return _handlersCollection.Count;  }
        }

        /// <summary>
        /// Returns whether a handler with this name already existed, not whether one was added;
        /// with bAdd false it is only an existence check.
        /// </summary>
        public static bool Add(string siteName, string name, string path, string verb, string type, string preCondition, string modules, string scriptProcessor, bool bAdd = true)
        {
            bool bFound = false;
            using (ServerManager serverManager = new ServerManager())
            {
                Configuration siteConfig = serverManager.GetApplicationHostConfiguration();
                var handlersSection = siteConfig.GetSection("system.webServer/handlers", siteName);
                var handlersCollection = handlersSection.GetCollection();

                // Existerar den redan (name)?
                bFound = handlersCollection.Any(configurationElement => ((string)configurationElement.Attributes["name"].Value).Equals(name));
                if (!bFound && bAdd)
                {
                    // Inserts before the current last element. With 5 handlers the new one goes to
                    // index 4, ahead of the previous last entry; an empty collection uses 0.
                    int pos = handlersCollection.Count-1;
                    if (pos < 0)
                        pos = 0;
                    ConfigurationElement ce = handlersCollection.CreateElement("add");
                    ce["name"] = name;
                    ce["path"] = path;
                    ce["verb"] = verb;
                    ce["preCondition"] = preCondition;
                    // type, modules and scriptProcessor are written only when non-empty, while
                    // name, path, verb and preCondition are always written.
                    if (StringExt.IsNotEmpty(type))
                        ce["type"] = type;
                    if (StringExt.IsNotEmpty(modules))
                        ce["modules"] = modules;
                    if (StringExt.IsNotEmpty(scriptProcessor))
                        ce["scriptProcessor"] = scriptProcessor;

                    handlersCollection.AddAt(pos, ce); // Lägg in innan StaticFile och andra
                    // Saves the insertion to the server configuration; nothing is written when the
                    // name was found or bAdd is false.
                    serverManager.CommitChanges();
                }
            }
            return bFound;
        }
   }
}
