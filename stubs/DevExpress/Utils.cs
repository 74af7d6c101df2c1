// Stand-in for DevExpress.Utils and DevExpress.Data (DevExpress WinForms): enums, appearance, image
// collection and the list type the stand-in's collections share, plus a placeholder type for each
// DevExpress namespace the forms import but take nothing from. Only what SysaLix uses.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    /// <summary>
    /// Shared enums, the notifying list that the other collections build on, appearance and
    /// image-list holders, and empty classes so that using directives for these namespaces compile.
    /// </summary>
    public enum DefaultBoolean { True, False, Default }

    public enum HorzAlignment { Default, Near, Center, Far }

    public enum VertAlignment { Default, Top, Center, Bottom }

    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning, WindLogo }

    public enum FormatType { None, Numeric, DateTime, Custom }

    /// <summary>
    /// A list that tells its owner when it changes.
    /// </summary>
    public class DXCollection<T> : Collection<T>
    {
        internal Action<T> Added;
        internal Action Changed;

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Added?.Invoke(item);
            Changed?.Invoke();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke();
        }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseImageIndex { get; set; }
        public bool UseImageList { get; set; }
    }

    public class AppearanceObject
    {
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode { get; set; }
        public int ImageIndex { get; set; } = -1;
        public object ImageList { get; set; }
    }

    /// <summary>
    /// The images a form's .resx keeps for an ImageCollection. The stand-in keeps none: a resx entry
    /// of this type (any text) reads as an empty image list.
    /// </summary>
    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
    }

    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            return value is string ? new ImageCollectionStreamer() : base.ConvertFrom(context, culture, value);
        }
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection(IContainer container)
        {
            container?.Add(this);
        }

        public ImageCollectionImages Images { get; } = new ImageCollectionImages();
        public Size ImageSize { get; set; }
        public ImageCollectionStreamer ImageStream { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public class ImageCollectionImages : List<Image>
        {
            /// <summary>
            /// Does nothing: key names are dropped, unlike DevExpress, where the name lets the
            /// image be found by key.
            /// </summary>
            public void SetKeyName(int index, string name)
            {
            }
        }
    }
}

namespace DevExpress.Utils.Extensions
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.Data.Extensions
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace DevExpress.Data.Filtering
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace DevExpress.XtraTabbedMdi
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    internal static class NamespacePlaceholder
    {
    }
}
