/*
 * Switches the current thread's UI culture and re-applies localized resources to a form or control
 * tree. The SetLang overloads set the culture first, so that ComponentResourceManager picks the
 * matching culture's resources. They then apply the root's own entries under the designer key
 * "$this" and hand the tree to the recursive AppLang. AppLang walks child controls, menu strips,
 * context menus and nested menu items, applying each under its Name.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.ComponentModel;
using System.Threading;

namespace TeldeNix.Utilities
{
    public class LocaleUtil
    {
        #region 工具函数
        /// <summary>
        /// 设置语言
        /// </summary>
        /// <param name="lang">语言ID</param>
        /// <param name="form">语言的窗口</param>
        /// <param name="formType">窗口类型</param>
        public static void SetLang(string lang, Form form, Type formType)
        {
            // An unknown culture name throws here, before any resources are touched. The culture
            // stays set on the thread after this call returns.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
            if (form != null)
            {
                ComponentResourceManager resources = new ComponentResourceManager(formType);
                resources.ApplyResources(form, "$this");
                AppLang(form, resources);
            }
        }

        /// <summary>
        /// 设置语言
        /// </summary>
        /// <param name="lang">语言ID</param>
        /// <param name="form">语言的窗口</param>
        /// <param name="formType">窗口类型</param>
        public static void SetLang(string lang, System.Windows.Forms.Control form, Type formType)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
            if (form != null)
            {
                ComponentResourceManager resources = new ComponentResourceManager(formType);
                resources.ApplyResources(form, "$this");
                AppLang(form, resources);
            }
        }

        /// <summary>
        /// 设置某个对象的语言
        /// </summary>
        /// <param name="lang">语言ID</param>
        /// <param name="c">需要设置的对象</param>
        /// <param name="formType">对象所属的窗口类型</param>
        /// <param name="name">对象名称</param>
        public static void SetLang(string lang, Object c, Type formType, string name)
        {
            // Applies resources to this one object only, looked up under the given name; nothing
            // beneath it is visited.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
            if (c != null)
            {
                ComponentResourceManager resources = new ComponentResourceManager(formType);
                resources.ApplyResources(c, name);
            }
        }

        /// <summary>
        /// Each component is matched to its resources by its Name. A control or item whose Name has
        /// no resource entries keeps its current values.
        /// </summary>
        private static void AppLang(Control control, ComponentResourceManager resources)
        {
            if (control == null)
                return;

            if (control is MenuStrip)
            {
                resources.ApplyResources(control, control.Name);
                MenuStrip mnu = (MenuStrip)control;
                if (mnu.Items.Count > 0)
                {
                    // Items that are not ToolStripMenuItem become null through the as cast and are
                    // then skipped by the other overload's null check.
                    foreach (System.Windows.Forms.ToolStripItem item in mnu.Items)
                        AppLang(item as System.Windows.Forms.ToolStripMenuItem, resources);
                }
            }
            if (control is ContextMenuStrip)
            {
                resources.ApplyResources(control, control.Name);
                ContextMenuStrip cmu = (ContextMenuStrip)control;
                if (cmu.Items.Count > 0)
                {
                    for (int i = 0; i < cmu.Items.Count; i++)
                    {
                        if (cmu.Items[i] is System.Windows.Forms.ToolStripMenuItem)
                            AppLang((System.Windows.Forms.ToolStripMenuItem)(cmu.Items[i]), resources);
                    }
                }
            }
            foreach (Control c in control.Controls)
            {
                resources.ApplyResources(c, c.Name);
                AppLang(c, resources);
                // A control's ContextMenuStrip is not in its Controls collection, so it is visited
                // explicitly; a null one is ignored by the guard at the top.
                AppLang(c.ContextMenuStrip, resources);
            }
        }

        /// <summary>
        /// 应用语言到子对象（菜单）
        /// </summary>
        /// <param name="item">对象</param>
        /// <param name="resources">资源文件</param>
        private static void AppLang(System.Windows.Forms.ToolStripMenuItem item, ComponentResourceManager resources)
        {
            // Recurses through DropDownItems to any depth, skipping separators and other non-menu
            // items.
            if (item != null)
            {
                resources.ApplyResources(item, item.Name);
                if (item.DropDownItems.Count > 0)
                {
                    for (int i = 0; i < item.DropDownItems.Count; i++)
                    {
                        if (item.DropDownItems[i] is System.Windows.Forms.ToolStripMenuItem)
                            AppLang((System.Windows.Forms.ToolStripMenuItem)(item.DropDownItems[i]), resources);
                    }
                }
            }
        }
        #endregion
    }
}
