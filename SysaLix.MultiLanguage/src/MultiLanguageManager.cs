/*
 * Keeps one LanguageManager per assembly name and drives them together. Init reads the language
 * from the app config, falling back to the thread culture and saving it. It then loads every
 * ".properties" file in the Lang folder under the application base directory, creating a manager
 * for each assembly named in a file name. Last, it switches all managers to that language without
 * reloading forms. ChangeLanguageResource later switches every registered manager, by default
 * reloading open forms, and saves the choice to the config.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading;

namespace SysaLix.MultiLanguage
{
    public static class MultiLanguageManager
    {
        //语言文件存放目录
        public static readonly string LANGUAGE_DIR = "Lang";
        public const string LanguageAppConfigKey = "Language";

        /// <summary>
        /// Maps assembly name to manager; an entry is created on first request and never removed.
        /// </summary>
        private static Dictionary<string, LanguageManager> _instances = new Dictionary<string, LanguageManager>();

        public static string EntryAssemblyName { get; set; }
        /// <summary>
        /// Holds the last language passed through Init or ChangeLanguageResource, whether or not
        /// any manager accepted it.
        /// </summary>
        public static string CurrentLanguage;

        private static bool _isInited = false;
        public static void Init()
        {
            // Later calls do nothing; the flag is set only after loading finishes, so if Init
            // throws, a later call runs it again.
            if (_isInited) return;

            EntryAssemblyName = Assembly.GetEntryAssembly()?.GetName().Name;
            CurrentLanguage = ConfigurationManager.AppSettings[LanguageAppConfigKey];
            if (String.IsNullOrEmpty(CurrentLanguage))
            {
                // Falls back to the formatting culture, not the UI culture, and stores it so the
                // next start reads the same value.
                CurrentLanguage = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
                AppUtils.Utils.SaveAppConfig(LanguageAppConfigKey, CurrentLanguage);
            }

            LoadResources();

            // Runs after LoadResources so the managers created while loading exist and get
            // switched; forms are not reloaded here.
            ChangeLanguageResource(CurrentLanguage, false);
            _isInited = true;
        }

        public static LanguageManager GetInstance()
        {
            // The executing assembly here is the one that contains this class, not the caller's.
            return GetInstance(Assembly.GetExecutingAssembly());
        }

        public static LanguageManager EntryInstance
        {
            get
            {
                // EntryAssemblyName is set by Init and can be overridden, and when set it wins
                // over the actual entry assembly.
                if (!String.IsNullOrEmpty(EntryAssemblyName)) return GetInstance(EntryAssemblyName);
                return GetInstance(Assembly.GetEntryAssembly());
            }
        }

        public static LanguageManager GetInstance(Assembly assembly)
        {
            return GetInstance(assembly?.GetName()?.Name);
        }

        public static LanguageManager GetInstance(String assemblyName)
        {
            if (String.IsNullOrEmpty(assemblyName))
            {
                // Null or empty names are logged and give null instead of a manager.
                SysaLix.Log.LoggerHelper.Error("LanguageManager 未找到,无效的参数:assemblyName=" + assemblyName, null);
                return null;
            }
            // Creates a manager lazily for any name, so asking for an assembly without resources
            // still yields an empty manager.
            if (!_instances.ContainsKey(assemblyName)) _instances[assemblyName] = new LanguageManager(assemblyName);
            return _instances[assemblyName];
        }

        public static bool RegisterLanguageFormProvider(Assembly assembly, ILanguageFormProvider provider)
        {
            var manager = GetInstance(assembly?.GetName()?.Name);
            if (manager == null || provider == null) return false;

            manager.LanguageFormProvider = provider;
            return true;
        }

        /// <summary>
        /// 加载本地资源文件(*.properties)
        /// </summary>
        private static void LoadResources()
        {
            var langDir = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LANGUAGE_DIR)); //这里写语言包的存放路径
            if (!langDir.Exists) return;

            foreach (FileInfo file in langDir.GetFiles())
            {
                if (!file.Name.EndsWith(".properties")) continue;
                //示例名称:SysaLix.WF.Example.en-US.English.properties
                String[] nameSplits = file.Name.Split('.');
                // A name needs at least assembly, code, locale and extension parts:
                // "App.en-US.English.properties" splits into 4 and gives assembly "App".
                if (nameSplits.Length < 4) continue;

                // Example: "SysaLix.WF.Example.en-US.English.properties" gives lang "en-US", locale
                // "English" and assembly "SysaLix.WF.Example".
                String lang = nameSplits[nameSplits.Length - 3];
                String localeName = nameSplits[nameSplits.Length - 2];
                // This takes the last occurrence of ".lang.locale.", so the assembly name is
                // everything before the language code.
                int index = file.Name.LastIndexOf("." + lang + "." + localeName + ".", StringComparison.Ordinal) + 1;
                // Trace: for "SysaLix.WF.Example.en-US.English.properties" the match starts at 18,
                // so index is 19 and Substring(0, 18) drops the dot before the code.
                String assembly = file.Name.Substring(0, index - 1);

                LanguageResource lanResource = new LanguageResource()
                {
                    Assembly = assembly,
                    Code = lang,
                    LocaleName = localeName
                };

                lanResource.LoadFromFile(file.FullName);
                // SaveLanguageResource replaces any earlier resource with the same assembly and
                // code, so the file read later wins.
                GetInstance(assembly).SaveLanguageResource(lanResource);
            }
        }

        public static Boolean ChangeLanguageResource(String lang, Boolean autoReloadForms = true)
        {
            Boolean allChanged = true;
            CurrentLanguage = lang;
            foreach (LanguageManager instance in _instances.Values)
            {
                // The non-short-circuit &= switches every manager even after one fails; any
                // manager without a resource for lang makes the result false.
                allChanged &= instance.ChangeLanguageResource(lang, autoReloadForms);
            }
            // The language is saved to the config even when some managers rejected it.
            AppUtils.Utils.SaveAppConfig(LanguageAppConfigKey, lang);
            return allChanged;
        }
    }
}
