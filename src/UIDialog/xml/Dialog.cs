/*
 * XML shape of one dialog: an id element and repeated lang elements, each with its own text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Quantized.Game.UIDialog.xml {
        public class Dialog {
                [XmlElement ("id")]public DialogIDs? id;
                [XmlElement ("lang")]public List<Lang> langs;
        }
}
