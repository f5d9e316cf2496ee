using System;
using System.ComponentModel;
using System.Reflection;

namespace LORRIRIA.HeatNetOnline
{
	/// <summary>Class containing static helper methods for dealing with enumerations</summary>
	public class EnumHelper
	{
		#region Static Methods

		/// <summary>Gets the category attribute for an enumeration</summary>
		/// <param name="value">The enumeration value</param>
		/// <returns>Returns the category or empty string</returns>
		public static string GetCategory(Enum value)
		{
			// A null value throws NullReferenceException; the method does not fall back to an
			// empty string.
			Type type = value.GetType();

			// Default value is for none
			string result = string.Empty;

			// Get the field [if it exists] that corresponds to the attribute
			FieldInfo field = type.GetField(value.ToString());

			if (field != null)
			{
				// Get the attributes associated with the field
				CategoryAttribute[] attributes = field.GetCustomAttributes(typeof(CategoryAttribute), false) as CategoryAttribute[];

				// If defined, change the return value
				if (attributes != null)
					if (attributes.Length > 0)
						result = attributes[0].Category;
			}

			// Category name
			return result;
		}

		/// <summary>Returns display name for an enumeration</summary>
		/// <param name="value">The enumeration value</param>
		/// <returns>Returns the display text for a value or the name of the enumeration if unset</returns>
		public static string GetDisplayName(Enum value)
		{
			// Look for a DescriptionAttribute.  If its set, then return the text.
			string result = GetDescription(value);

			// An empty Description counts as unset, so the enumeration name is shown instead.
			if (string.IsNullOrEmpty(result))
				result = value.ToString();

			return result;
		}

		/// <summary>Returns the description set in the attribute for the value</summary>
		/// <param name="value">The enumeration value</param>
		/// <returns>Returns the description for a value or empty string if unset</returns>
		public static string GetDescription(Enum value)
		{
			Type type = value.GetType();

			// Default value is for none
			string result = string.Empty;

			// Get the field [if it exists] that corresponds to the attribute
			FieldInfo field = type.GetField(value.ToString());

			if (field != null)
			{
				// Get the attributes associated with the field
				DescriptionAttribute[] attributes = field.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];

				// If defined, change the return value
				if (attributes != null)
					if (attributes.Length > 0)
						result = attributes[0].Description;
			}

			// Value name
			return result;
		}

		/// <summary>Converts an object to enumeration</summary>
		/// <param name="from">The source enumeration type or a value that fits in the enumeration</param>
		/// <param name="toEnumType">The destination enumeration type</param>
		/// <param name="defaultValue">The default value to return if an error occurs</param>
		/// <returns>Returns an object that is cast to the enumeration type or the default value</returns>
		/// <seealso cref="Parse"/>
		/// <seealso cref="ToEnum"/>
		public static object Convert(object from, Type toEnumType, Enum defaultValue)
		{
			// Same as ToEnum with the arguments in a different order.
			return ToEnum(from, toEnumType, defaultValue);
		}

		/// <summary>Converts an object in to an enumeration</summary>
		/// <param name="enumType">The destination type</param>
		/// <param name="value">The source enumeration or a value that fits in the enumeration</param>
		/// <param name="defaultValue">The default value to return if an error occurs</param>
		/// <returns>Returns the object that corresponds to the input value or the default value</returns>
		/// <seealso cref="Convert"/>
		/// <seealso cref="ToEnum"/>
		public static Enum Parse(Type enumType, object value, Enum defaultValue)
		{
			try
			{
				// Check if the value can be converted
				if (Enum.IsDefined(enumType, value))
				{
					// Convert to enumeration
					return (Enum)Enum.Parse(enumType, value.ToString(), true/*case insensitive*/);
				}
			}
			catch
			{
				/* just eat the exception and return the default value */
			}

			// Default
			return defaultValue;
		}

		/// <summary>Converts an object in to an enumeration</summary>
		/// <param name="value">The source enumeration or a value that fits in the enumeration</param>
		/// <param name="enumType">The destination type</param>
		/// <param name="defaultValue">The default value to return if an error occurs</param>
		/// <returns>Returns the object that corresponds to the input value or the default value</returns>
		/// <seealso cref="Convert"/>
		/// <seealso cref="Parse"/>
		public static object ToEnum(object value, Type enumType, Enum defaultValue)
		{
			try
			{
				// Check if the value is a primitive (need to be careful with cast to underlying type)
				Type valueType = value.GetType();
				// IsDefined throws when a number's type differs from the enumeration's underlying
				// type, such as an int for a byte-based enumeration. ChangeType rounds fractions,
				// so 2.7 becomes 3. An overflow, such as 300 into a byte, throws and returns the
				// default.
				if (valueType.IsPrimitive)
				{
					// Convert the value to the underlying type
					value = System.Convert.ChangeType(value, Enum.GetUnderlyingType(enumType));
				}
				else
				{
					// Get the names as a string for parsing
					value = value.ToString();
				}

				// Check if the value can be converted
				if (Enum.IsDefined(enumType, value))
				{
					// Convert to the destination type
					return Enum.Parse(enumType, value.ToString());
				}
				else
				{
					// Default
					return defaultValue;
				}
			}
			catch
			{
				// Default
				return defaultValue;
			}
		}

		#endregion
	}
}
