/*
 * SC2Property<T> wraps one field value whose default is null, with a Changed flag that SetData
 * raises and the data setter leaves alone. SC2PropertyConverter is attached to every SC2Property
 * type and tells the property grid how to show and edit it. It shows value types and strings as
 * their text, lists as "(Collection)" and null as empty, parses typed text back into a new
 * wrapper, and offers enum names as a fixed dropdown. Each converter method takes T from the
 * descriptor's property type and unwraps Nullable<U> to U before deciding, and other property
 * types go to ExpandableObjectConverter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Reflection;

namespace SC2MapEditor
{
    public class SC2PropertyConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(SC2PropertyInterface))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Accepting string lets text typed into a grid cell reach ConvertFrom.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(SC2PropertyInterface) || sourceType == typeof(string))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // An SC2Property<int?> holding 5 shows "5", since GetData boxes the bare int. One with
            // null data shows an empty cell, and data of any other reference type falls through to
            // the base.
            if (destinationType == typeof(string) && value is SC2PropertyInterface)
            {
                SC2PropertyInterface si = (SC2PropertyInterface)value;
                if (si.GetData() != null)
                {
                    if (si.GetData().GetType().IsValueType || si.GetData().GetType() == typeof(string))
                        return si.GetData().ToString();
                    else if (si.GetData() is System.Collections.IList)
                        return "(Collection)";
                }
                else
                    return "";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // The result is a new wrapper of the property's own type, made with its parameterless
            // constructor. For SC2Property<int?> and the text "12", T is int? and unwraps to int,
            // int.Parse gives 12, and SetData stores it and sets Changed. Any failure, such as
            // badly formed text, an unknown enum name or an unsupported T like a list, comes out
            // as an ArgumentException naming the text.
            if (value is string)
            {
                try
                {
                    string s = (string)value;
                    object t = Activator.CreateInstance(context.PropertyDescriptor.PropertyType);
                    SC2PropertyInterface si = (SC2PropertyInterface)t;
                    Type type = context.PropertyDescriptor.PropertyType.GetGenericArguments()[0]; //hard coded? Hell YEAH
                    if (type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
                        type = type.GetGenericArguments()[0];

                    if (type == typeof(float))
                        si.SetData(float.Parse(s));
                    else if (type == typeof(int))
                        si.SetData(int.Parse(s));
                    else if (type == typeof(string))
                        si.SetData(s);
                    else if (type.IsSubclassOf(typeof(Enum)))
                    {
                        // Enum.Parse takes a member name or a numeric string and is
                        // case-sensitive.
                        si.SetData(Enum.Parse(type, s));
                    }
                    else
                        throw new Exception();
                    // Returning a new object leaves the previous wrapper unmodified.
                    return t;
                }
                catch
                {
                    throw new ArgumentException("Can not convert '" + value + "' to type SC2Property");
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Child rows of an expanded SC2Property are the properties of T rather than those of the
        /// wrapper.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if (typeof(SC2PropertyInterface).IsAssignableFrom(context.PropertyDescriptor.PropertyType))
            {
                Type argtype = context.PropertyDescriptor.PropertyType.GetGenericArguments()[0]; //hard coded? Hell YEAH
                if (argtype.IsGenericType && argtype.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
                    argtype = argtype.GetGenericArguments()[0];
                return TypeDescriptor.GetProperties(argtype);
            }
            else
                return base.GetProperties(context, value, attributes);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            if (typeof(SC2PropertyInterface).IsAssignableFrom(context.PropertyDescriptor.PropertyType))
            {
                Type argtype = context.PropertyDescriptor.PropertyType.GetGenericArguments()[0]; //hard coded? Hell YEAH
                if (argtype.IsGenericType && argtype.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
                    argtype = argtype.GetGenericArguments()[0];
                if (argtype.IsByRef) {
                    return TypeDescriptor.GetProperties(argtype).Count > 0;
                }
                return false;
            }
            else
                return base.GetPropertiesSupported(context);
        }

        /// <summary>
        /// An enum field gets a dropdown only while its wrapper exists and holds a value, so an
        /// empty enum field gets none.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            if (typeof(SC2PropertyInterface).IsAssignableFrom(context.PropertyDescriptor.PropertyType))
            {
                Type argtype = context.PropertyDescriptor.PropertyType.GetGenericArguments()[0]; //hard coded? Hell YEAH
                if (argtype.IsGenericType && argtype.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
                    argtype = argtype.GetGenericArguments()[0];
                if (argtype.IsSubclassOf(typeof(Enum)))
                {
                    // The current wrapper is read from the selected object through the property's
                    // descriptor.
                    SC2PropertyInterface si = (SC2PropertyInterface)context.PropertyDescriptor.GetValue(context.Instance);
                    return si != null && si.GetData() != null;
                }
            }
            return base.GetStandardValuesSupported(context);
        }

        /// <summary>
        /// Exclusive values mean only the listed enum names can be picked, not free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            if (typeof(SC2PropertyInterface).IsAssignableFrom(context.PropertyDescriptor.PropertyType))
            {
                Type argtype = context.PropertyDescriptor.PropertyType.GetGenericArguments()[0]; //hard coded? Hell YEAH
                if (argtype.IsGenericType && argtype.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
                    argtype = argtype.GetGenericArguments()[0];
                if (argtype.IsSubclassOf(typeof(Enum)))
                {
                    return true;
                }
            }
            return base.GetStandardValuesExclusive(context);
        }

        /// <summary>
        /// The dropdown lists the enum's member names as strings. A picked name comes back through
        /// ConvertFrom, where Enum.Parse turns it into the member.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (typeof(SC2PropertyInterface).IsAssignableFrom(context.PropertyDescriptor.PropertyType))
            {
                Type argtype = context.PropertyDescriptor.PropertyType.GetGenericArguments()[0]; //hard coded? Hell YEAH
                if (argtype.IsGenericType && argtype.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
                    argtype = argtype.GetGenericArguments()[0];
                if(argtype.IsSubclassOf(typeof(Enum)))
                {
                    List<string> Members = new List<string>();
                    foreach(string name in Enum.GetNames(argtype))
                    {
                        Members.Add(name);
                    }

                    return new TypeConverter.StandardValuesCollection(Members);
                }
            }
            return base.GetStandardValues(context);
        }
    }

    /// <summary>
    /// The attribute applies to every closed SC2Property&lt;T&gt;, so the grid uses
    /// SC2PropertyConverter for all of them.
    /// </summary>
    [TypeConverter(typeof(SC2PropertyConverter))]
    public class SC2Property<T> : SC2PropertyInterface
    {
        private T _data = default(T);
        /// <summary>
        /// Assigning data directly does not set Changed; only SetData does.
        /// </summary>
        public T data
        {
            get { return _data; }
            set { _data = value; }
        }
        private Boolean _changed = false;
        /// <summary>
        /// Browsable(false) keeps Changed out of the grid rows.
        /// </summary>
        [Browsable(false)]
        public Boolean Changed { get { return _changed; } set { _changed = value; } }
        [Browsable(false)]
        private T DefaultValue { get; set; }
        /// <summary>
        /// default(T) is null only for reference and Nullable types, so SC2Property&lt;int&gt;
        /// throws here while SC2Property&lt;int?&gt; is accepted.
        /// </summary>
        public SC2Property()
        {
            if (default(T) != null) throw new System.InvalidOperationException("Only types with a default value of null can be assigned to the Parameter<T> type.");
            _data = default(T);
        }

        /// <summary>
        /// Boxing a Nullable that has a value yields the bare value, and one without a value yields
        /// null. Callers therefore see int rather than int?, and null for an unset field.
        /// </summary>
        public Object GetData() { return data; }

        /// <summary>
        /// The cast throws InvalidCastException when the object is not a T, while null is accepted
        /// for every allowed T. Changed is set even when the value is the same as before.
        /// </summary>
        public void SetData(Object _data)
        {
            data = (T)_data;
            Changed = true;
        }

        public Boolean IsChanged()
        {
            return Changed;
        }
    }
}
