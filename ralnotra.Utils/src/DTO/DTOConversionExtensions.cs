/*
 * Copies values between business objects and data-transfer objects by reflection, matching public
 * instance properties by name. ToDTO builds a new DTO and fills each of its properties from the
 * same-named source property, parsing enums by name, encoding images as bytes, mapping lists item
 * by item and converting nested objects recursively. ToDTOList applies this to each element of a
 * sequence. MergeDataFromDTO goes the other way, writing DTO values back onto an existing object.
 * It decodes byte arrays into images and skips properties marked with ReadOnlyAttribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Reflection;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace ralnotra.Utils.DTO
{
    public static class DTOConversionExtensions
    {
        /// <summary>
        /// Chops properties off a BO to make it send-able to clients
        /// </summary>
        /// <param name="businessObject">The Business Object to 'convert'</param>
        /// <param name="ignoreImages">If set to true, images are not converted</param>
        /// <returns>DTO Object containing BO properties.</returns>
        public static T ToDTO<T>(this object businessObject, bool ignoreImages = false)
        {
            // The cast fails if T does not match the type the non-generic overload builds; a null
            // source gives null, which throws here for a value-type T.
            return (T)ToDTO(businessObject, typeof(T), ignoreImages);
        }

        public static object ToDTO(this object businessObject, System.Type dtoType, bool ignoreImages = false)
        {
            if (businessObject == null) return null;
            // The DTO type needs a public parameterless constructor. Properties with no same-named
            // source property keep whatever that constructor set.
            object to = Activator.CreateInstance(dtoType);
            foreach (PropertyInfo property in to.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                // Properties marked WriteOnlyDTO are never filled here, though MergeDataFromDTO
                // still copies them back.
                if (Attribute.IsDefined(property, typeof(WriteOnlyDTOAttribute))) continue;
                foreach (PropertyInfo boProperty in businessObject.GetType().GetMember(property.Name, MemberTypes.Property, BindingFlags.Instance | BindingFlags.Public))
                {
                    var val = boProperty.GetValue(businessObject);
                    //enums are not portable => parse by name
                    if (property.PropertyType.IsEnum)
                    {
                        // Enum.Parse throws if the source value's text is not a member name or
                        // number of the DTO enum.
                        if (val != null)
                            property.SetValue(to, Enum.Parse(property.PropertyType, val.ToString(), false), null);
                        else
                        {
                            // Setting null can fail for a non-nullable enum; such failures are
                            // swallowed and the property keeps its default.
                            try
                            {
                                property.SetValue(to, null, null);
                            }
                            catch { }
                        }
                        continue;
                    }
                    //convert images to ByteArray
                    if (boProperty.PropertyType == typeof(System.Drawing.Image) || boProperty.PropertyType.IsSubclassOf(typeof(System.Drawing.Image)))
                    {
                        // A null image falls through to the list and assignment checks below.
                        if (val != null)
                        {
                            // With ignoreImages set, the DTO property keeps its constructor value.
                            if (ignoreImages) continue;
                            if (property.PropertyType == typeof(Byte[]))
                            {
                                using (MemoryStream stream = new MemoryStream())
                                {
                                    // If both the original format and JPEG fail, the array
                                    // assigned below is whatever the stream holds, possibly empty.
                                    try
                                    {
                                        ((Image)val).Save(stream, ((Image)val).RawFormat);
                                    }
                                    catch 
                                    {
                                        try
                                        {
                                            //if RAW doesn't work, use JPEG
                                            ((Image)val).Save(stream, ImageFormat.Jpeg);
                                        }
                                        catch 
                                        {}
                                    }
                                    property.SetValue(to, stream.ToArray(), null);
                                }
                                continue;
                            }
                            else
                            {
                                // Non-byte targets get a copy of the image, so the DTO does not
                                // share the source's instance.
                                property.SetValue(to, ((Image)val).Clone(), null);                        
                                continue;
                            }
                        }
                    }
                    //if type is a List, then map all items separately
                    if (typeof(System.Collections.IList).IsAssignableFrom(boProperty.PropertyType) && property.PropertyType!=boProperty.PropertyType)
                    {
                        // The list is read from the freshly created DTO, so it is filled only if
                        // the DTO's constructor or initializer creates it. Its first generic
                        // argument gives the item type.
                        System.Collections.IList toList = property.GetValue(to) as System.Collections.IList;
                        Type listType = null;
                        if (toList != null && toList.GetType().GenericTypeArguments.Length > 0)
                        {
                            listType = toList.GetType().GenericTypeArguments[0];
                        }

                        if (toList != null && listType != null && val != null)
                        {
                            foreach (var item in val as System.Collections.IEnumerable)
                            {
                                // Each item is converted recursively; a null item adds null.
                                toList.Add(item.ToDTO(listType, ignoreImages));
                            }
                        }
                        // Skipped even when the target list is null or non-generic, so no value is
                        // assigned at all.
                        continue;
                    }
                    if (!property.PropertyType.IsAssignableFrom(boProperty.PropertyType))
                    {
                        // Nested objects of unrelated types are converted recursively; a null
                        // value leaves the default.
                        if(val!=null)
                            property.SetValue(to, val.ToDTO(property.PropertyType, ignoreImages), null);
                    }
                    else
                    {
                        // Assignable values are copied as is, so reference types end up shared
                        // between source and DTO.
                        property.SetValue(to, val, null);
                    }
                }
            }
            return to;
        }

        /// <summary>
        /// Images are always converted here, since ignoreImages keeps its default.
        /// </summary>
        public static IList<T> ToDTOList<T>(this IEnumerable origList)
        {
            List<T> list = new List<T>();
            foreach (var item in origList)
            {
                list.Add(item.ToDTO<T>());
            }
            return list;
        }

        /// <summary>
        /// Copies the property values of a DTO back onto a BO
        /// </summary>
        /// <param name="businessObject">The Business Object to update</param>
        /// <param name="dtoObject">The DTO Object holding the values</param>
        public static void MergeDataFromDTO(this object businessObject, object dtoObject)
        {
            foreach (PropertyInfo property in dtoObject.GetType().GetProperties(BindingFlags.Instance|BindingFlags.Public))
            {
                var val = property.GetValue(dtoObject, null); 

                // Any ReadOnlyAttribute on the property causes a skip, even ReadOnly(false),
                // because only its presence is checked.
                if (Attribute.IsDefined(property, typeof(ReadOnlyAttribute))) continue;

                //find corresponding property
                foreach (PropertyInfo boProperty in businessObject.GetType().GetMember(property.Name, MemberTypes.Property, BindingFlags.Instance|BindingFlags.Public))
                {
                    // Direction: passes when the source property's type equals or derives from the
                    // DTO property's type.
                    if (property.PropertyType.IsAssignableFrom(boProperty.PropertyType)) //just assign
                    {
                        boProperty.SetValue(businessObject, val, null);
                    }
                    //handle special datatypes'
                    else if (boProperty.PropertyType == typeof(System.Drawing.Image) || boProperty.PropertyType.IsSubclassOf(typeof(System.Drawing.Image)))
                    {
                        // A null value leaves the existing image unchanged. Other mismatched types
                        // are not merged at all.
                        if (val != null)
                        {
                            if (property.PropertyType == typeof(byte[]))
                            {
                                using (MemoryStream stream = new MemoryStream((byte[])val))
                                using (Image image = Image.FromStream(stream))
                                {
                                    // A clone is stored because an image loaded by
                                    // Image.FromStream depends on its stream, which is disposed at
                                    // the end of this block.
                                    boProperty.SetValue(businessObject, image.Clone(), null);
                                }
                            }
                            else
                            {
                                boProperty.SetValue(businessObject, ((Image)val).Clone(), null);
                            }
                        }
                    }
                }
            }
        }
    }
}
