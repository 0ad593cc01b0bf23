using System;
using System.Linq;
using System.Reflection;
using Dorbevio.API.Utilities.Utility.Serializer;

namespace Dorbevio.API.Utilities.Utility.WebService
{
    /// <summary>
    /// Represents a single web service method parameter.
    /// </summary>
    public class WebServiceParameter
    {
        /// <summary>
        /// Gets or sets the parametername.
        /// </summary>
        /// <value>The parametername.</value>
        public string ParameterName { get; set; }
        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>The position.</value>
        public int Position { get; set; }
        /// <summary>
        /// Gets or sets the type of the parameter.
        /// </summary>
        /// <value>The type of the parameter.</value>
        public Type ParameterType { get; set; }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public object Value { get; set; }
        /// <summary>
        /// Gets the value as xml.
        /// </summary>
        /// <value>The value xml.</value>
        public string ValueXml
        {
            get
            {
                
                // A null Value gives an empty string instead of serialized XML. Serializing as
                // Object lets one call handle any runtime type of Value.
                return (this.Value != null) ? GenericObjXmlSerializer.GenericSerializeToString<Object>(this.Value) : string.Empty;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is a return value.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is ret val; otherwise, <c>false</c>.
        /// </value>
        public bool IsReturnValue
        {
            get
            {
                // This compares for equality, so only RetVal counts and no other direction sets
                // this flag.
                return (this.WebServiceParameterDirectionType == WebServiceParameterDirectionType.RetVal);
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is a "out" parameter.
        /// </summary>
        /// <value><c>true</c> if this instance is out; otherwise, <c>false</c>.</value>
        public bool IsOut
        {
            get
            {
                // InOut is 0x3, which holds the same bits as In and Out together, but this check
                // compares for equality, so an InOut parameter is not reported as Out.
                return (this.WebServiceParameterDirectionType == WebServiceParameterDirectionType.Out);
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is inout.
        /// </summary>
        /// <value><c>true</c> if this instance is inout; otherwise, <c>false</c>.</value>
        public bool IsInOut
        {
            get
            {
                // Reflection sees ref parameters as by-reference types that are not marked out,
                // and ParseDirectionFromParameterInfo maps them to this value.
                return (this.WebServiceParameterDirectionType == WebServiceParameterDirectionType.InOut);
            }
        }
        /// <summary>
        /// Gets or sets the type of the web service parameter direction.
        /// </summary>
        /// <value>The type of the web service parameter direction.</value>
        public WebServiceParameterDirectionType WebServiceParameterDirectionType { get; set; }

        /// <summary>
        /// Creates the new.
        /// </summary>
        /// <param name="parameterInfo">The parameter info.</param>
        /// <param name="position">The position.</param>
        /// <returns></returns>
        public static WebServiceParameter CreateNew(ParameterInfo parameterInfo, int position)
        {
            // Direction comes from reflection here; the other overloads take it from the caller.
            WebServiceParameterDirectionType direction = ParseDirectionFromParameterInfo(parameterInfo);

            string name = parameterInfo.Name;
            // For out and ref parameters this is the by-reference type, so ToString later shows
            // names such as "System.Int32&".
            Type parameterType = parameterInfo.ParameterType;

            // Position is stored as passed and is not read from parameterInfo.Position, so callers
            // decide the numbering.
            return new WebServiceParameter
            {
                ParameterName = name,
                WebServiceParameterDirectionType = direction,
                Position = position,
                ParameterType = parameterType,
            };
        }

        /// <summary>
        /// Creates the new.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="position">The position.</param>
        /// <param name="webServiceParameterDirectionType">Type of the web service parameter direction.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <returns></returns>
        public static WebServiceParameter CreateNew(string parameterName, int position, WebServiceParameterDirectionType webServiceParameterDirectionType, Type dataType)
        {
            return new WebServiceParameter
            {
                ParameterName = parameterName,
                WebServiceParameterDirectionType = webServiceParameterDirectionType,
                Position = position,
                ParameterType = dataType,
            };
        }
        /// <summary>
        /// Creates the new.
        /// </summary>
        /// <param name="parameterInfo">The parameter info.</param>
        /// <param name="webServiceParameterDirectionType">Type of the web service parameter direction.</param>
        /// <param name="position">The position.</param>
        /// <returns></returns>
        public static WebServiceParameter CreateNew(ParameterInfo parameterInfo, WebServiceParameterDirectionType webServiceParameterDirectionType, int position)
        {
            // The caller's direction is used as given and is not checked against parameterInfo, so
            // a method's return parameter can be marked RetVal this way.
            string name = parameterInfo.Name;

            Type parameterType = parameterInfo.ParameterType;

            return new WebServiceParameter
            {
                ParameterName = name,
                WebServiceParameterDirectionType = webServiceParameterDirectionType,
                Position = position,
                ParameterType = parameterType,
            };
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            string type;
            if (ParameterType != null)
            {
                type = ParameterType.ToString();
            }
            else
            {
                // ParameterType can be null when the string overload is given a null type, so a
                // placeholder keeps the summary readable.
                type = "n/a";
            }

            string direction = this.WebServiceParameterDirectionType.ToString();

            // A null Value appears as an empty field in the string.
            return string.Format("ParameterName = {0}, Type = {1}, Direction = {2}, Value = {3}, IsRet = {4}", ParameterName, type, direction, Value, IsReturnValue);
        }
        /// <summary>
        /// Parses the direction from parameter info.
        /// </summary>
        /// <param name="parameterInfo">The parameter info.</param>
        /// <returns></returns>
        protected static WebServiceParameterDirectionType ParseDirectionFromParameterInfo(ParameterInfo parameterInfo)
        {
            // default(WebServiceParameterDirectionType) is 0, which matches no named member
            // because In starts at 0x1, so a null parameterInfo returns 0.
            WebServiceParameterDirectionType direction = default(WebServiceParameterDirectionType);

            if (parameterInfo != null)
            {
                // Out must be tested before IsByRef because out parameters also have a
                // by-reference type and would otherwise be classed as InOut.
                if (parameterInfo.IsOut)
                {
                    direction = WebServiceParameterDirectionType.Out;
                }
                else if(parameterInfo.ParameterType.IsByRef)
                {
                    direction = WebServiceParameterDirectionType.InOut;
                }
                else if (!parameterInfo.IsOut && !parameterInfo.ParameterType.IsByRef)
                {
                    // When neither of the earlier tests matches, this condition always holds, so
                    // every remaining parameter is treated as In.
                    direction = WebServiceParameterDirectionType.In;
                }
                else if (parameterInfo.IsIn)
                {
                    direction = WebServiceParameterDirectionType.In;
                }
            }

            return direction;
        }
    }
}
