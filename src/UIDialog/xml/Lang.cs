/*
 * One localized text: a language element plus the element's own text content.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace Quantized.Game.UIDialog.xml {
        public class Lang {
                [XmlElement ("language")]public SystemLanguage? lang;
                [XmlText] public string txt;
        }
}
