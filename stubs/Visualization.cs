// Stand-in for the host's property grid library (torneTec.Visualization, torneTec.Visualization.PropertyGrid):
// the attributes the extension puts on its properties and the list interfaces of its collections.
// The localizable attributes look their texts up in the named resources, so a WinForms PropertyGrid shows them.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace torneTec.Visualization
{
    [AttributeUsage(AttributeTargets.All)]
    public class HelpIDAttribute : Attribute
    {
        private readonly uint m_HelpID;

        public HelpIDAttribute(uint helpID)
        {
            m_HelpID = helpID;
        }

        public uint HelpID
        {
            get { return m_HelpID; }
        }
    }
}

namespace torneTec.Visualization.PropertyGrid
{
    /// <summary>
    /// Looks a string id up in a resource of an assembly.
    /// </summary>
    internal static class LocalizedText
    {
        public static string Get(string id, string baseName, string assemblyName)
        {
            return new ResourceManager(baseName, Assembly.Load(assemblyName)).GetString(id);
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LocalizableDisplayNameAttribute : DisplayNameAttribute
    {
        public LocalizableDisplayNameAttribute(string id, string baseName, string assemblyName)
            : base(LocalizedText.Get(id, baseName, assemblyName))
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        public LocalizableDescriptionAttribute(string id, string baseName, string assemblyName)
            : base(LocalizedText.Get(id, baseName, assemblyName))
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LocalizableCategoryAttribute : CategoryAttribute
    {
        private readonly int m_SortOrder;

        public LocalizableCategoryAttribute(string id, string baseName, string assemblyName, int sortOrder)
            : base(LocalizedText.Get(id, baseName, assemblyName))
        {
            m_SortOrder = sortOrder;
        }

        public int SortOrder
        {
            get { return m_SortOrder; }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class DependencyInvokeBindingAttribute : Attribute
    {
        private readonly string m_PropertyName;
        private readonly object m_Value;

        public DependencyInvokeBindingAttribute(string propertyName, object value)
        {
            m_PropertyName = propertyName;
            m_Value = value;
        }

        public string PropertyName
        {
            get { return m_PropertyName; }
        }

        public object Value
        {
            get { return m_Value; }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class SortOrderAttribute : Attribute
    {
        private readonly int m_SortOrder;

        public SortOrderAttribute(int sortOrder)
        {
            m_SortOrder = sortOrder;
        }

        public int SortOrder
        {
            get { return m_SortOrder; }
        }
    }

    public enum DisplayFormat
    {
        Decimal
    }

    [AttributeUsage(AttributeTargets.All)]
    public class DisplayFormatAttribute : Attribute
    {
        private readonly DisplayFormat m_Format;

        public DisplayFormatAttribute(DisplayFormat format)
        {
            m_Format = format;
        }

        public DisplayFormat Format
        {
            get { return m_Format; }
        }
    }

    public interface IPropertyGridBaseList
    {
        int Capacity { get; set; }
        object Item(int index);
        Type ListItemType { get; }
    }

    public interface INotifyListChanged
    {
        event EventHandler ListChanged;
    }
}
