/*
 * Holds the language resources of one assembly, keyed by language code, and applies them to forms.
 * Resources come in through SaveLanguageResource. ChangeLanguageResource switches the current
 * language, sets the thread's UI culture and can reload every open form. Loading a form is handed
 * to the replaceable LanguageFormProvider, which calls back into UpdateText, UpdateTooltip and
 * UpdateTextWithPropertyName. Those find a property by reflection, build a key from the form
 * prefix, the item's key property and an optional suffix, and write the resource text only when it
 * is not blank.
 */
using SysaLix.Log;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace SysaLix.MultiLanguage
{
    public class LanguageManager
    {
        /// <summary>
        /// 当前语言的资源，不存在时为 null
        /// </summary>
        public LanguageResource CurrentLanguageResource => _lanResources.ContainsKey(CurrentLanguage) ? _lanResources[CurrentLanguage] : null;

        /// <summary>
        /// 语言资源
        /// </summary>
        public LanguageResource[] LanguageResources => _lanResources.Values.ToArray();

        /// <summary>
        /// 当前所使用的语言
        /// </summary>
        public String CurrentLanguage { get; private set; }

        /// <summary>
        /// 当前Manager关联的程序集名称
        /// </summary>
        public String Assembly { get; private set; }

        /// <summary>
        /// 初始为 DefaultLanguageFormProvider, 可自行定义新的实现并赋值
        /// </summary>
        public ILanguageFormProvider LanguageFormProvider { get; set; }

        /// <summary>
        /// Maps language code to resource; a later save for the same code replaces the earlier one.
        /// </summary>
        private readonly Dictionary<String, LanguageResource> _lanResources = new Dictionary<String, LanguageResource>();

        public LanguageManager(String assembly)
        {
            this.Assembly = assembly;
            // Starts as the calling thread's UI culture name, for example "zh-CN", whether or not
            // a resource for it has been loaded.
            this.CurrentLanguage = Thread.CurrentThread.CurrentUICulture.Name;
            this.LanguageFormProvider = new DefaultLanguageFormProvider();
        }

        public virtual Boolean SaveLanguageResource(LanguageResource resource)
        {
            // Rejects resources that belong to another assembly, so a manager only holds its own
            // assembly's texts.
            if (!this.Assembly.Equals(resource.Assembly)) return false;
            _lanResources[resource.Code] = resource;
            return true;
        }

        /// <summary>
        /// 设置默认语言, 即当前使用语言
        /// </summary>
        /// <param name="lang"></param>
        protected void SetDefaultLanguage(String lang)
        {
            if (String.IsNullOrWhiteSpace(lang)) return;
            // Changes only the calling thread's UI culture; the CultureInfo constructor throws for
            // a culture name it does not recognise.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
            this.CurrentLanguage = lang;
        }

        /// <summary>
        /// 获取当前语言资源 <seealso cref="SetDefaultLanguage(string)"/>
        /// </summary>
        /// <returns></returns>
        public LanguageResource GetLanguageResource() => GetLanguageResource(this.CurrentLanguage);

        public LanguageResource GetLanguageResource(String lang)
        {
            // Blank names and codes with no loaded resource both give null, and LoadResource then
            // returns false.
            if (String.IsNullOrWhiteSpace(lang) || !_lanResources.ContainsKey(lang)) return null;
            return _lanResources[lang];
        }

        /// <summary>
        /// 使用 当前使用语言 重新加载 Form 内所有语言文本
        /// </summary>
        /// <param name="form"></param>
        /// <param name="toolTip">（可选）需要关联 ToolTip 时提供实例参数</param>
        public virtual Boolean LoadFormResource(Control form, ToolTip toolTip = null)
        {
            if (this.CurrentLanguage == null) this.CurrentLanguage = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            return LoadFormResource(form, this.CurrentLanguage, toolTip);
        }

        /// <summary>
        /// 使用 指定语言 重新加载 Form 内所有语言文本
        /// </summary>
        /// <param name="form"></param>
        /// <param name="lang"></param>
        /// <param name="toolTip">（可选）需要关联 ToolTip 时提供实例参数</param>
        public virtual Boolean LoadFormResource(Control form, String lang, ToolTip toolTip = null)
        {
            // With no provider assigned, nothing is loaded and false is returned.
            return LanguageFormProvider?.LoadResource(this, form, lang, toolTip) ?? false;
        }

        /// <summary>
        /// 更改当前使用的语言，调用 LoadFormResource 重新加载应用程序内已经打开的 Form
        /// </summary>
        /// <param name="lang"></param>
        /// <param name="autoReloadForms"></param>
        /// <returns></returns>
        public virtual Boolean ChangeLanguageResource(String lang, Boolean autoReloadForms = true)
        {
            // Refuses to switch when no resource for lang has been loaded; CurrentLanguage and the
            // UI culture stay as they were.
            if (String.IsNullOrWhiteSpace(lang) || !_lanResources.ContainsKey(lang)) return false;
            // Asking for the language already in use succeeds without reloading any form.
            if (this.CurrentLanguage == lang) return true;
            SetDefaultLanguage(lang);

            if (autoReloadForms)
            {
                // Reloads every open form of the application with this manager's resource; the
                // results of those reloads do not change the returned value.
                var forms = Application.OpenForms;
                foreach (Form frm in forms)
                {
                    LoadFormResource(frm, lang);
                }
            }

            return true;
        }

        /// <summary>
        /// 从 <seealso cref="LanguageResource"/> 中查找 text 
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="keyPrefix"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual bool UpdateText(LanguageResource resource, String keyPrefix, object item)
        {
            return UpdateTextWithPropertyName(resource, keyPrefix, item, "Text");
        }

        /// <summary>
        /// 从 <seealso cref="LanguageResource"/> 中查找 tooltip 
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="keyPrefix"></param>
        /// <param name="item"></param>
        /// <param name="toolTip">使用统一的 <see cref="ToolTip"/> 关联该字符串, 为null则忽略此操作</param>
        /// <returns></returns>
        public virtual bool UpdateTooltip(LanguageResource resource, String keyPrefix, object item, ToolTip toolTip = null)
        {
            // A tooltip is set only when a shared ToolTip is given and the item is a Control;
            // ToolStripItem and column objects return false here.
            if (toolTip == null) return false;
            if (!(item is Control ctrl)) return false;

            // Looks up "Prefix.Name.ToolTip", for example "Form1.btnOk.ToolTip".
            var str = GetTextWithPropertyName(resource, keyPrefix, item, "Name", "ToolTip");
            // A blank or missing value leaves any existing tooltip unchanged.
            if (String.IsNullOrWhiteSpace(str)) return false;

            toolTip.SetToolTip(ctrl, str);
            return true;
        }

        public virtual bool UpdateTextWithPropertyName(LanguageResource resource, String keyPrefix, object item, String propertyName)
        {
            // Keys the item by its Name property, as for controls, tool strip items and list view
            // column headers.
            return UpdateTextWithPropertyName(resource, keyPrefix, item, "Name", propertyName);
        }

        /// <summary>
        /// 获取指定属性（如Control.Name, ColumnHeader.Key, DataGridViewColumn.DataPropertyName  等）的语言资源
        /// </summary>
        /// <param name="resource">语言资源</param>
        /// <param name="keyPrefix">标识前缀（如 Form.Name）</param>
        /// <param name="item">Item对象(如Control，DataGridViewColumn, ToolStripItem)</param>
        /// <param name="keyProperty">
        ///   标识控件（通常为 "Name"）</param>
        /// <param name="keySuffix">标识后缀，由于标识前缀 keyPrefix 通常为 Form.Name，因此不作为后缀的一部分</param> 
        /// <returns>语言资源（对应语言文本）</returns>
        public virtual string GetTextWithPropertyName(LanguageResource resource, String keyPrefix, object item, String keyProperty, String keySuffix = null)
        {
            // The property is found on the runtime type, so any object with a property of this
            // name works; a missing property gives an empty string, not an exception.
            PropertyInfo itemKeyPropInfo = item.GetType().GetProperty(keyProperty);
            if (itemKeyPropInfo == null) return String.Empty;

            String keyName = itemKeyPropInfo.GetValue(item)?.ToString() ?? String.Empty; // item 对应的属性值

            String key = keyName;                                                                       // key
            // Trace: prefix "Form1", DataPropertyName "Price" and suffix "ToolTip" give
            // "Form1.Price.ToolTip"; with a blank prefix the key is just "Price.ToolTip".
            key = String.IsNullOrWhiteSpace(keyPrefix) ? key : (keyPrefix + "." + keyName);             // key = "Form.Control"
            key = String.IsNullOrWhiteSpace(keySuffix) ? key : (key + "." + keySuffix);                 // key = "Form.Control.(ToolTip)"
            // An empty string means no text, and callers treat a blank result as a miss.
            if (String.IsNullOrWhiteSpace(key) || !resource.ContainsKey(key)) return String.Empty;      // 没有对应的资源

            // GetValue runs string.Format with no arguments, so "{{" becomes "{", and a text
            // holding "{0}" comes back unchanged after a logged warning.
            return resource.GetValue(key);
        }

        /// <summary>
        /// 更新指定属性（如Control.Name, ColumnHeader.Key, DataGridViewColumn.DataPropertyName  等）的语言文本
        /// </summary>
        /// <param name="resource">语言资源</param>
        /// <param name="keyPrefix">标识前缀（如 Form.Name）</param>
        /// <param name="item">Item对象(如Control，DataGridViewColumn, ToolStripItem)</param>
        /// <param name="keyProperty">
        ///   标识控件（通常为 "Name"）</param>
        /// <param name="propertyName">需要更新文本的属性名称（通常为 "Text" ）</param>
        /// <param name="keySuffix">标识后缀，由于标识前缀 keyPrefix 通常为 Form.Name，因此不作为后缀的一部分</param> 
        /// <returns>更新是否成功</returns>
        public virtual bool UpdateTextWithPropertyName(LanguageResource resource, String keyPrefix, object item,
            String keyProperty, String propertyName, String keySuffix = null)
        {
            // item下的对应属性
            PropertyInfo itemPropInfo = item.GetType().GetProperty(propertyName);
            // If the item type lacks the target property, the item is left untouched and false is
            // returned.
            if (itemPropInfo == null) return false;

            string str = GetTextWithPropertyName(resource, keyPrefix, item, keyProperty, keySuffix);
            // A blank or missing translation keeps the item's current text, so untranslated
            // controls show their designer text.
            if (String.IsNullOrWhiteSpace(str)) return false;

            // SetValue assigns a string, so propertyName must name a writable string property.
            itemPropInfo.SetValue(item, str);
            return true;
        }


        public String GetValue(String key, params Object[] @params)
        {
            return GetValueOrDefault(key, String.Empty, @params);
        }

        public String GetValueOrDefault(String key, String defaultValue, params Object[] @params)
        {
            // With no resource for the current language, defaultValue is returned; params become
            // the string.Format arguments.
            return GetLanguageResource()?.GetValueOrDefault(key, defaultValue, @params) ?? defaultValue;
        }

        public String GetValueOrDefault(Form form, String name, String defaultStr = "", params Object[] @params)
        {
            // The key is the form's Name joined to name: form "MainForm" and name "msgSaved" give
            // "MainForm.msgSaved".
            return GetValueOrDefault(form.Name + "." + name, defaultStr, @params) ?? defaultStr;
        }

        public String[] SupportedLanguages
        {
            get
            {
                var lrs = _lanResources.Values.ToArray();
                // Sorting by Code keeps the list order independent of the order the files were
                // loaded; each entry reads like "English(en-US)".
                Array.Sort(lrs, (x, y) => x.Code.CompareTo(y.Code));
                return lrs.Select(x => x.ToString()).ToArray();
            }
        }
    }
}
