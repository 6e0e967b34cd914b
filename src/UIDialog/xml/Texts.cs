/*
 * Root of the dialogs XML: a texts element whose dialog children fill the dialogs list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Quantized.Game.UIDialog.xml {
        [XmlRoot("texts")]
        public class Texts {
                [XmlElement("dialog")]
                public List<Dialog> dialogs;
        }
}
