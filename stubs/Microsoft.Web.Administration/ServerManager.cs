// Stand-in for IIS's configuration API (Microsoft.Web.Administration): reads and writes
// %windir%\system32\inetsrv\config\applicationHost.config and a site's web.config, with only the
// members that WEBTID-Install calls. It drives no IIS: site and pool state lives in this object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public enum ObjectState { Started, Stopped }

    public enum ManagedPipelineMode { Integrated, Classic }

    public sealed class ServerManager : IDisposable
    {
        private Configuration _appHost;
        private readonly Dictionary<string, Configuration> _webConfigs = new Dictionary<string, Configuration>(StringComparer.OrdinalIgnoreCase);

        private static string ApplicationHostConfigPath
        {
            get
            {
                string windir = Environment.GetEnvironmentVariable("windir") ?? @"C:\Windows";
                return Path.Combine(windir, "system32", "inetsrv", "config", "applicationHost.config");
            }
        }

        public Configuration GetApplicationHostConfiguration()
        {
            if (_appHost == null) _appHost = new Configuration(ApplicationHostConfigPath);
            return _appHost;
        }

        public Configuration GetWebConfiguration(string siteName)
        {
            Configuration config;
            if (!_webConfigs.TryGetValue(siteName, out config))
            {
                Site site = Sites[siteName];
                if (site == null) throw new FileNotFoundException("Site saknas: " + siteName);
                string physicalPath = Environment.ExpandEnvironmentVariables(site.Applications[0].VirtualDirectories[0].PhysicalPath);
                config = new Configuration(Path.Combine(physicalPath.Replace('\\', Path.DirectorySeparatorChar), "web.config"));
                _webConfigs[siteName] = config;
            }
            return config;
        }

        private XElement Node(string path)
        {
            XElement node = GetApplicationHostConfiguration().Document.Root;
            foreach (string part in path.Split('/'))
            {
                XElement child = node.Element(part);
                if (child == null) { child = new XElement(part); node.Add(child); }
                node = child;
            }
            return node;
        }

        public SiteCollection Sites { get { return new SiteCollection(this, Node("system.applicationHost/sites")); } }

        public ApplicationPoolCollection ApplicationPools { get { return new ApplicationPoolCollection(this, Node("system.applicationHost/applicationPools")); } }

        internal readonly Dictionary<string, ObjectState> States = new Dictionary<string, ObjectState>(StringComparer.OrdinalIgnoreCase);

        public void CommitChanges()
        {
            if (_appHost != null) _appHost.Save();
            foreach (Configuration config in _webConfigs.Values) config.Save();
        }

        public void Dispose() { }
    }

    public sealed class Configuration
    {
        private readonly string _path;
        internal readonly XDocument Document;

        internal Configuration(string path)
        {
            _path = path;
            Document = File.Exists(path) ? XDocument.Load(path, LoadOptions.PreserveWhitespace) : new XDocument(new XElement("configuration"));
        }

        internal void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            Document.Save(_path);
        }

        private static string Trim(string location) { return (location ?? "").Trim('/'); }

        private static XElement Find(XElement parent, string sectionPath)
        {
            XElement node = parent;
            foreach (string part in sectionPath.Split('/'))
            {
                if (node == null) return null;
                node = node.Element(part);
            }
            return node;
        }

        public ConfigurationSection GetSection(string sectionPath)
        {
            return GetSection(sectionPath, null);
        }

        /// <summary>
        /// A section under a location path is read from <location path="…">, else from the server
        /// level; the first write creates it under the location, copied from the server level.
        /// </summary>
        public ConfigurationSection GetSection(string sectionPath, string locationPath)
        {
            XElement root = Document.Root;
            XElement server = Find(root, sectionPath);
            if (Trim(locationPath).Length == 0)
                return new ConfigurationSection(server, () => Create(root, sectionPath, null));

            XElement location = root.Elements("location").FirstOrDefault(l => Trim((string)l.Attribute("path")) == Trim(locationPath));
            XElement own = location == null ? null : Find(location, sectionPath);
            if (own != null) return new ConfigurationSection(own, null);
            return new ConfigurationSection(server, () =>
            {
                XElement loc = root.Elements("location").FirstOrDefault(l => Trim((string)l.Attribute("path")) == Trim(locationPath));
                if (loc == null)
                {
                    loc = new XElement("location", new XAttribute("path", Trim(locationPath)), new XAttribute("overrideMode", "Allow"));
                    root.Add(loc);
                }
                return Create(loc, sectionPath, server);
            });
        }

        private static XElement Create(XElement parent, string sectionPath, XElement copyOf)
        {
            XElement node = parent;
            foreach (string part in sectionPath.Split('/'))
            {
                XElement child = node.Element(part);
                if (child == null) { child = new XElement(part); node.Add(child); }
                node = child;
            }
            if (copyOf != null && !node.HasAttributes && !node.HasElements)
            {
                node.Add(copyOf.Attributes());
                node.Add(copyOf.Elements().Select(e => new XElement(e)));
            }
            return node;
        }
    }

    public class ConfigurationAttribute
    {
        private readonly ConfigurationElement _owner;
        private readonly string _name;

        internal ConfigurationAttribute(ConfigurationElement owner, string name) { _owner = owner; _name = name; }

        public object Value
        {
            get { return _owner[_name]; }
            set { _owner[_name] = value; }
        }
    }

    public class ConfigurationAttributeCollection
    {
        private readonly ConfigurationElement _owner;
        internal ConfigurationAttributeCollection(ConfigurationElement owner) { _owner = owner; }
        public ConfigurationAttribute this[string name] { get { return new ConfigurationAttribute(_owner, name); } }
    }

    public class ConfigurationElement
    {
        private XElement _element;
        private readonly Func<XElement> _create;

        internal ConfigurationElement(XElement element, Func<XElement> create)
        {
            _element = element;
            _create = create;
        }

        internal XElement Element { get { return _element; } }

        /// <summary>The element to write to, created (and copied from where it was read) on first write.</summary>
        internal XElement Writable
        {
            get
            {
                if (_create != null && !_created) { _element = _create(); _created = true; }
                return _element;
            }
        }
        private bool _created;

        public ConfigurationAttributeCollection Attributes { get { return new ConfigurationAttributeCollection(this); } }

        public ConfigurationAttribute GetAttribute(string attributeName) { return new ConfigurationAttribute(this, attributeName); }

        public object this[string attributeName]
        {
            // Here a missing attribute, or any name at all, reads as a fixed default: false, 0,
            // two minutes or an empty string. The real class types values by the IIS schema and
            // throws for an attribute name the schema does not define.
            get { return Typed(attributeName, _element == null ? null : (string)_element.Attribute(attributeName)); }
            set { Writable.SetAttributeValue(attributeName, Text(value)); }
        }

        public ConfigurationElementCollection GetCollection()
        {
            return new ConfigurationElementCollection(this);
        }

        public ConfigurationElement GetChildElement(string elementName)
        {
            XElement child = _element == null ? null : _element.Element(elementName);
            return new ConfigurationElement(child, () =>
            {
                XElement parent = Writable;
                XElement own = parent.Element(elementName);
                if (own == null) { own = new XElement(elementName); parent.Add(own); }
                return own;
            });
        }

        private static readonly string[] BoolAttributes = { "enabled", "impersonate", "enable32BitAppOnWin64", "serverAutoStart", "autoStart" };

        /// <summary>
        /// Only these names are typed in this stub; every other attribute, numeric ones such as a
        /// site id included, comes back as a string, where the real API returns the schema's type.
        /// </summary>
        internal static object Typed(string name, string text)
        {
            if (BoolAttributes.Contains(name))
                return text != null && text.Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
            if (name == "sslFlags")
            {
                int flags = 0;
                foreach (string flag in (text ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int n;
                    switch (flag.Trim())
                    {
                        case "Ssl": flags |= 8; break;
                        case "SslNegotiateCert": flags |= 32; break;
                        case "SslRequireCert": flags |= 64; break;
                        case "SslMapCert": flags |= 128; break;
                        case "Ssl128": flags |= 256; break;
                        default: if (int.TryParse(flag, out n)) flags |= n; break;
                    }
                }
                return flags;
            }
            if (name == "connectionTimeout")
                return text == null ? TimeSpan.FromMinutes(2) : TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            return text ?? "";
        }

        internal static string Text(object value)
        {
            if (value is bool) return (bool)value ? "true" : "false";
            if (value is TimeSpan) return ((TimeSpan)value).ToString("c", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public class ConfigurationSection : ConfigurationElement
    {
        internal ConfigurationSection(XElement element, Func<XElement> create) : base(element, create) { }
    }

    public class ConfigurationElementCollection : IEnumerable<ConfigurationElement>
    {
        /// <summary>
        /// Items are recognised by these element names alone, and remove or clear entries have no
        /// effect here; the real collection follows the schema's add, remove and clear rules.
        /// </summary>
        private static readonly string[] ItemNames = { "add", "mimeMap", "site" };
        private readonly ConfigurationElement _owner;

        internal ConfigurationElementCollection(ConfigurationElement owner) { _owner = owner; }

        private List<XElement> Items(XElement parent)
        {
            if (parent == null) return new List<XElement>();
            return parent.Elements().Where(e => ItemNames.Contains(e.Name.LocalName)).ToList();
        }

        public int Count { get { return Items(_owner.Element).Count; } }

        public int IndexOf(ConfigurationElement element) { return Items(_owner.Element).IndexOf(element.Element); }

        public ConfigurationElement CreateElement(string elementTypeName) { return new ConfigurationElement(new XElement(elementTypeName), null); }

        public ConfigurationElement Add(ConfigurationElement element)
        {
            XElement parent = _owner.Writable;
            List<XElement> items = Items(parent);
            if (items.Count > 0) items[items.Count - 1].AddAfterSelf(element.Element);
            else parent.Add(element.Element);
            return element;
        }

        public ConfigurationElement AddAt(int index, ConfigurationElement element)
        {
            // A write under a location copies the section there first, so the index is counted again.
            List<XElement> items = Items(_owner.Writable);
            if (index < items.Count) items[index].AddBeforeSelf(element.Element);
            else return Add(element);
            return element;
        }

        public IEnumerator<ConfigurationElement> GetEnumerator()
        {
            return Items(_owner.Element).Select(e => new ConfigurationElement(e, null)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class SiteCollection : IEnumerable<Site>
    {
        private readonly ServerManager _manager;
        private readonly XElement _sites;

        internal SiteCollection(ServerManager manager, XElement sites) { _manager = manager; _sites = sites; }

        private List<Site> List { get { return _sites.Elements("site").Select(e => new Site(_manager, e)).ToList(); } }

        public int Count { get { return _sites.Elements("site").Count(); } }

        public Site this[int index] { get { return List[index]; } }

        public Site this[string name] { get { return List.FirstOrDefault(s => s.Name.Equals(name, StringComparison.OrdinalIgnoreCase)); } }

        public Site Add(string name, string bindingProtocol, string bindingInformation, string physicalPath)
        {
            long id = 1 + _sites.Elements("site").Select(e => (long?)e.Attribute("id") ?? 0).DefaultIfEmpty(0).Max();
            XElement site = new XElement("site", new XAttribute("name", name), new XAttribute("id", id),
                new XElement("application", new XAttribute("path", "/"),
                    new XElement("virtualDirectory", new XAttribute("path", "/"), new XAttribute("physicalPath", physicalPath))),
                new XElement("bindings",
                    new XElement("binding", new XAttribute("protocol", bindingProtocol), new XAttribute("bindingInformation", bindingInformation))));
            XElement last = _sites.Elements("site").LastOrDefault();
            if (last != null) last.AddAfterSelf(site); else _sites.AddFirst(site);
            return new Site(_manager, site);
        }

        public void Remove(Site element) { element.Element.Remove(); }

        public IEnumerator<Site> GetEnumerator() { return List.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class Site
    {
        private readonly ServerManager _manager;
        internal readonly XElement Element;

        internal Site(ServerManager manager, XElement element) { _manager = manager; Element = element; }

        public string Name { get { return (string)Element.Attribute("name") ?? ""; } }

        public bool ServerAutoStart
        {
            get { return (bool)ConfigurationElement.Typed("serverAutoStart", (string)Element.Attribute("serverAutoStart") ?? "true"); }
            set { Element.SetAttributeValue("serverAutoStart", value ? "true" : "false"); }
        }

        public BindingCollection Bindings
        {
            get
            {
                XElement bindings = Element.Element("bindings");
                if (bindings == null) { bindings = new XElement("bindings"); Element.Add(bindings); }
                return new BindingCollection(bindings);
            }
        }

        public ApplicationCollection Applications { get { return new ApplicationCollection(Element); } }

        public ObjectState State
        {
            get
            {
                // The state is the one recorded by Start or Stop, else taken from serverAutoStart;
                // the real property reports whether IIS is actually running the site.
                ObjectState state;
                if (_manager.States.TryGetValue("site:" + Name, out state)) return state;
                return ServerAutoStart ? ObjectState.Started : ObjectState.Stopped;
            }
        }

        /// <summary>
        /// Start and Stop only record the state in this ServerManager's dictionary, which is lost
        /// with the object; the real methods ask IIS to start or stop the site.
        /// </summary>
        public ObjectState Start() { return _manager.States["site:" + Name] = ObjectState.Started; }

        public ObjectState Stop() { return _manager.States["site:" + Name] = ObjectState.Stopped; }

        /// <summary>Shown where the installer writes a site into its log (InstallFm.InstallWebtid.cs).</summary>
        public override string ToString() { return Name; }
    }

    public sealed class BindingCollection : IEnumerable<Binding>
    {
        private readonly XElement _bindings;

        internal BindingCollection(XElement bindings) { _bindings = bindings; }

        private List<Binding> List { get { return _bindings.Elements("binding").Select(e => new Binding(e)).ToList(); } }

        public int Count { get { return _bindings.Elements("binding").Count(); } }

        public Binding this[int index] { get { return List[index]; } }

        public void RemoveAt(int index) { _bindings.Elements("binding").ElementAt(index).Remove(); }

        public IEnumerator<Binding> GetEnumerator() { return List.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class Binding
    {
        private readonly XElement _element;

        internal Binding(XElement element) { _element = element; }

        public string Protocol
        {
            get { return (string)_element.Attribute("protocol") ?? ""; }
            set { _element.SetAttributeValue("protocol", value); }
        }

        public string BindingInformation
        {
            get { return (string)_element.Attribute("bindingInformation") ?? ""; }
            set { _element.SetAttributeValue("bindingInformation", value); }
        }
    }

    public sealed class ApplicationCollection
    {
        private readonly XElement _site;

        internal ApplicationCollection(XElement site) { _site = site; }

        public int Count { get { return _site.Elements("application").Count(); } }

        public Application this[int index] { get { return new Application(_site.Elements("application").ElementAt(index)); } }
    }

    public sealed class Application
    {
        private readonly XElement _element;

        internal Application(XElement element) { _element = element; }

        public string Path { get { return (string)_element.Attribute("path") ?? "/"; } }

        /// <summary>An application without its own pool runs in the sites' applicationDefaults pool.</summary>
        public string ApplicationPoolName
        {
            get
            {
                string pool = (string)_element.Attribute("applicationPool");
                if (pool != null) return pool;
                XElement defaults = _element.Parent == null || _element.Parent.Parent == null ? null : _element.Parent.Parent.Element("applicationDefaults");
                return (defaults == null ? null : (string)defaults.Attribute("applicationPool")) ?? "DefaultAppPool";
            }
            set { _element.SetAttributeValue("applicationPool", value); }
        }

        public VirtualDirectoryCollection VirtualDirectories { get { return new VirtualDirectoryCollection(_element); } }
    }

    public sealed class VirtualDirectoryCollection
    {
        private readonly XElement _application;

        internal VirtualDirectoryCollection(XElement application) { _application = application; }

        public int Count { get { return _application.Elements("virtualDirectory").Count(); } }

        public VirtualDirectory this[int index] { get { return new VirtualDirectory(_application.Elements("virtualDirectory").ElementAt(index)); } }
    }

    public sealed class VirtualDirectory
    {
        private readonly XElement _element;

        internal VirtualDirectory(XElement element) { _element = element; }

        public string Path { get { return (string)_element.Attribute("path") ?? "/"; } }

        public string PhysicalPath { get { return (string)_element.Attribute("physicalPath") ?? ""; } }
    }

    public sealed class ApplicationPoolCollection : IEnumerable<ApplicationPool>
    {
        private readonly ServerManager _manager;
        private readonly XElement _pools;

        internal ApplicationPoolCollection(ServerManager manager, XElement pools) { _manager = manager; _pools = pools; }

        public ApplicationPool this[string name]
        {
            get
            {
                XElement pool = _pools.Elements("add").FirstOrDefault(e => ((string)e.Attribute("name") ?? "").Equals(name, StringComparison.OrdinalIgnoreCase));
                return pool == null ? null : new ApplicationPool(_manager, pool);
            }
        }

        public ApplicationPool Add(string name)
        {
            XElement pool = new XElement("add", new XAttribute("name", name));
            XElement last = _pools.Elements("add").LastOrDefault();
            if (last != null) last.AddAfterSelf(pool); else _pools.AddFirst(pool);
            return new ApplicationPool(_manager, pool);
        }

        public IEnumerator<ApplicationPool> GetEnumerator()
        {
            return _pools.Elements("add").Select(e => new ApplicationPool(_manager, e)).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class ApplicationPool
    {
        private readonly ServerManager _manager;
        private readonly XElement _element;

        internal ApplicationPool(ServerManager manager, XElement element) { _manager = manager; _element = element; }

        public string Name { get { return (string)_element.Attribute("name") ?? ""; } }

        public string ManagedRuntimeVersion
        {
            get { return (string)_element.Attribute("managedRuntimeVersion") ?? ""; }
            set { _element.SetAttributeValue("managedRuntimeVersion", value); }
        }

        public ManagedPipelineMode ManagedPipelineMode
        {
            get { return "Classic".Equals((string)_element.Attribute("managedPipelineMode"), StringComparison.OrdinalIgnoreCase) ? ManagedPipelineMode.Classic : ManagedPipelineMode.Integrated; }
            set { _element.SetAttributeValue("managedPipelineMode", value.ToString()); }
        }

        public bool Enable32BitAppOnWin64
        {
            get { return (bool)ConfigurationElement.Typed("enable32BitAppOnWin64", (string)_element.Attribute("enable32BitAppOnWin64")); }
            set { _element.SetAttributeValue("enable32BitAppOnWin64", value ? "true" : "false"); }
        }

        public ObjectState State
        {
            get
            {
                // As with sites, the state here comes from the dictionary or the autoStart
                // attribute, not from a running IIS worker process as in the real class.
                ObjectState state;
                if (_manager.States.TryGetValue("pool:" + Name, out state)) return state;
                return "false".Equals((string)_element.Attribute("autoStart"), StringComparison.OrdinalIgnoreCase) ? ObjectState.Stopped : ObjectState.Started;
            }
        }
    }
}
