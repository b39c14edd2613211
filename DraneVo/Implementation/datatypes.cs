/*
 * Data model for a device configuration: a Bloc holds the label list (Locatar), the token list
 * (TokenId) and an optional Advert. The XML attribute and element names set the .etd format that
 * InterProg reads and writes with XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DraneVo.Implementation
{
    public class Advert
    {
        [XmlAttribute(AttributeName = "use_addr")]
        public bool UseAddr { get; set; }
        [XmlAttribute(AttributeName = "use_adv")]
        public bool UseAdv { get; set; }
        [XmlArray("rows"), XmlArrayItem(typeof(string))]
        public List<string> Rows { get; set; }
    }

    public class Locatar
    {
        [XmlAttribute(AttributeName = "apt")]
        public ushort Apt { get; set; }
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
    }

    public class TokenId
    {
        [XmlAttribute(AttributeName = "token")]
        public UInt32 Value { get; set; }
    }

    public class Bloc
    {
        [XmlElementAttribute(typeof(Advert), ElementName = "adv")]
        public Advert Adv { get; set; }
        [XmlArray("lista"), XmlArrayItem("locatar")]
        public List<Locatar> Locs { get; set; }
        [XmlArray("tokens"), XmlArrayItem("token")]
        public List<TokenId> Tokens { get; set; }
    }
}
