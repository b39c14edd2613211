/*
 * Carries one unsigned 32-bit number through XML serialization.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace DraneVo.Implementation
{
    public class Token
    {
        /// <summary>
        /// Written as attribute "token", not as a child element.
        /// </summary>
        [XmlAttribute(AttributeName="token")]
        public UInt32 Value { get; set; }
    }
}
