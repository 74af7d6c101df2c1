/*
 * Applies a loaded language resource to a form and to everything inside it. LoadResource fetches
 * the resource from the manager. LoadControlResource then walks the control tree depth first and
 * calls LoadControlResourceInternal on each control. That method sets Text and tooltip through the
 * LanguageManager, then goes into tool strip items, grid columns and list view columns, none of
 * which sit in Controls. Every key uses the form's Name as its prefix, so a nested control is
 * keyed as "FormName.ControlName" whatever container holds it.
 */
using SysaLix.Log;
using System;
using System.Windows.Forms;

namespace SysaLix.MultiLanguage
{
    public class DefaultLanguageFormProvider : ILanguageFormProvider
    {
        public bool LoadResource(LanguageManager manager, Control form, string language, ToolTip toolTip = null)
        {
            try
            {
                // A null manager, or a language with no loaded resource, gives null here, so the
                // method returns false without touching the form.
                var res = manager?.GetLanguageResource(language);
                if (form == null || res == null) return false;
                // The form itself is the first control visited, so a form named Form1 takes its
                // own caption from the key "Form1.Form1".
                LoadControlResource(manager, res, form.Name, form, toolTip);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure during the walk is logged with the form's type and reported as
                // false; controls updated before the failure keep their new text.
                LoggerHelper.Error("加载Form(" + form?.GetType()?.FullName + ")本地化资源出错:" + ex.Message, ex);
                return false;
            }
        }

        protected void LoadControlResource(LanguageManager languageManger, LanguageResource resource, string keyPrefix, Control control, ToolTip toolTip = null)
        {
            if (control == null) return;

            LoadControlResourceInternal(languageManger, resource, keyPrefix, control, toolTip);

            // keyPrefix is passed down unchanged, so a button btnOk inside a panel is still looked
            // up as "Form1.btnOk", not through the panel's name.
            foreach (Control childCtrl in control.Controls)
            {
                LoadControlResource(languageManger, resource, keyPrefix, childCtrl, toolTip);
            }
        }

        /// <summary>
        /// Virtual so a subclass can handle more control types; the recursion into Controls stays
        /// in LoadControlResource.
        /// </summary>
        protected virtual void LoadControlResourceInternal(LanguageManager languageManger, LanguageResource resource, string keyPrefix, Control control, ToolTip toolTip = null)
        {
            // 更新 text
            languageManger.UpdateText(resource, keyPrefix, control);

            // 更新提示信息
            languageManger.UpdateTooltip(resource, keyPrefix, control, toolTip);

            if (control is MenuStrip menuStrip)
            {
                // Items in a MenuStrip need not be ToolStripMenuItem, so each is handled as a
                // ToolStripItem here.
                foreach (ToolStripItem item in menuStrip.Items)
                {
                    LoadToolStripItemResource(languageManger, resource, keyPrefix, item, toolTip);
                }
            }
            else
            if (control is ToolStrip toolStrip)
            {
                // MenuStrip derives from ToolStrip, so both branches do the same item walk.
                foreach (ToolStripItem item in toolStrip.Items)
                {
                    LoadToolStripItemResource(languageManger, resource, keyPrefix, item, toolTip);
                }
            }
            else
            if (control is DataGridView dataGridView)
            {
                foreach (DataGridViewColumn col in dataGridView.Columns)
                {
                    // DataGridViewColumn 使用 DataPropertyName 而不是 Name 来作为 key，因此需要自行实现更新方法
                    languageManger.UpdateTextWithPropertyName(resource, keyPrefix, col, "DataPropertyName", "HeaderText");
                    languageManger.UpdateTextWithPropertyName(resource, keyPrefix, col, "DataPropertyName", "ToolTipText", "ToolTip");
                }
            }
            else
            if (control is ListView listView)
            {
                // 更新 ListView 列头文本
                foreach (ColumnHeader col in listView.Columns)
                {
                    languageManger.UpdateText(resource, keyPrefix, col);
                }
            }
        }

        /// <summary>
        /// Tool strip items are not controls, so UpdateTooltip returns false for them and only
        /// their Text can change.
        /// </summary>
        protected void LoadToolStripItemResource(LanguageManager languageManger, LanguageResource resource, string keyPrefix, ToolStripItem item, ToolTip toolTip = null)
        {
            // 更新text
            languageManger.UpdateText(resource, keyPrefix, item);

            // 更新提示信息
            languageManger.UpdateTooltip(resource, keyPrefix, item, toolTip);

            // 更新子菜单项
            if (item is ToolStripDropDownItem dropDown && dropDown.DropDownItems.Count > 0)
            {
                // Recurses through every level of drop-down items, each keyed by its own Name
                // under the same form prefix.
                foreach (ToolStripItem childItem in dropDown.DropDownItems)
                {
                    LoadToolStripItemResource(languageManger, resource, keyPrefix, childItem, toolTip);
                }
            }
        }
    }
}
