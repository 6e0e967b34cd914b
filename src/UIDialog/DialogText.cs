/*
 * Holds one serializable dialog entry: an ID for looking up its text, a reading pause, a default
 * sprite and an optional sprite sequence that is cycled while the text prints. The currentImg
 * getter advances its own counters on every read, so each call is one step of the animation and
 * not a pure query.
 */
using UnityEngine;

namespace Quantized.Game.UIDialog {
        [System.Serializable]
        public class DialogText {
                [Tooltip ("domyślny obrazek")]
                public Sprite img;
                [Tooltip ("liczba pominiec zmiany tekstu przy zmianie obrazka")]
                public int imgsSkipCount = 5;
                [Tooltip ("obrazki w animacji")]
                public Sprite[] imgs;
                public float waitTime = 2f;
                public DialogIDs txtID;

                int currentImgCount = 0;
                int currentSkipCount = 0;
                /// <summary>
                /// return next sprite and generate nxt value counter
                /// </summary>
                public Sprite currentImg {
                        // currentSkipCount starts at 0, so the first read advances at once: with
                        // imgsSkipCount 5 the first read returns imgs[0], the next five return
                        // imgs[1], and so on, wrapping modulo imgs.Length; a skip count of 0 or
                        // less advances on every read.
                        get {
                                if (imgs != null && imgs.Length > 0) {
                                        Sprite value = imgs[currentImgCount];
                                        if (--currentSkipCount <= 0) {
                                                currentSkipCount = imgsSkipCount;
                                                currentImgCount = ++currentImgCount % imgs.Length;
                                        }
                                        return value;
                                }
                                return img;
                        }
                }
        }
}
