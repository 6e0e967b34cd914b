/*
 * Drives an on-screen dialog box as a state machine of coroutine-style states (idle, show, write
 * text, wait to read, hide) that Update steps through a States object. Callers queue DialogText
 * entries with OnWriteText. The idle state notices the queue and plays the show animation. Each
 * entry's localized text is then looked up in the XML loaded in Start and typed out one character
 * at a time while its sprite animates. After each entry a pause runs, and when the queue is empty
 * the box hides and the queue goes back to null. Start must run before any state, because it finds
 * the child widgets and loads the texts.
 */
using UnityEngine;
using Quantized.Game.Singleton;
using Quantized.Game.State;
using Quantized.Game.Inputs;
using System.Xml.Serialization;
using Quantized.Game.UIDialog.xml;
using System.IO;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Quantized.Game.UIDialog {
        public class UIDialog : SingleTemp<UIDialog> {
                /// <summary>
                /// Slack, in unscaled units, subtracted from the measured text width and height
                /// before they are compared with the box; it is multiplied by the canvas scale
                /// factor and truncated to int.
                /// </summary>
                static readonly float OFFSET_TEXT_HEIGHT = 10f;

                Texts texts = null;
                Image img;
                Text txt;
                Animator anim;
                public float timeOutputChar = 0.2f;

                /// <summary>
                /// Pending entries; null means nothing is queued, which is what StIdle polls for,
                /// and StWaitToRead sets it back to null once it is drained.
                /// </summary>
                LinkedList<DialogText> txts = null;

                States state;
                /// <summary>
                /// Show and hide are detected when the animator's base layer reaches these named
                /// states, so the controller must contain states with exactly these names.
                /// </summary>
                bool isDialogAnimShow { get { return anim.GetCurrentAnimatorStateInfo (0).IsName ("Dialog_wait"); } }
                bool isDialogAnimHide { get { return anim.GetCurrentAnimatorStateInfo (0).IsName ("Dialog_out"); } }

                /// <summary>
                /// Creates the queue on the first call and appends to it afterwards, so entries
                /// added while a dialog is running are printed after the current ones instead of
                /// replacing them.
                /// </summary>
                public void OnWriteText (DialogText[] txt) {
                        if (txts == null) {
                                txts = new LinkedList<DialogText> (txt);
                        } else {
                                foreach (DialogText t in txt) {
                                        txts.AddLast (t);
                                }
                        }
                }

                public void Start () {
                        // The child names dialogbox, facebox and textbox must match the hierarchy,
                        // because the Animator, Image and Text are found through them.
                        Transform dialog = transform.FindChild ("dialogbox");
                        anim = dialog.GetComponent<Animator> ();
                        img = dialog.FindChild ("facebox").GetComponent<Image> ();
                        txt = dialog.FindChild ("textbox").GetComponent<Text> ();

                        XmlSerializer serializer = new XmlSerializer (typeof (Texts));
                        // The dialogs TextAsset from a Resources folder is deserialized into
                        // Texts: a texts root element with dialog children.
                        TextAsset asetTxt = Resources.Load<TextAsset> ("dialogs");

                        TextReader textReader = new StringReader (asetTxt.text);
                        texts = serializer.Deserialize (textReader) as Texts;

                        state = new States (StIdle, true);
                }

                public void Update () {
                        if (state) { state.Update (); }
                }

                xml.Texts CreateNullDialogsXml () {
                        xml.Texts value = new xml.Texts ();

                        value.dialogs = new List<xml.Dialog> ();
                        xml.Dialog tmpDialog = new xml.Dialog ();
                        tmpDialog.id = DialogIDs.empty;
                        xml.Lang tmpLang = new xml.Lang ();
                        tmpLang.lang = SystemLanguage.English;
                        tmpLang.txt = "Hot Guns !";
                        tmpDialog.langs = new List<xml.Lang> ();
                        tmpDialog.langs.Add (tmpLang);
                        value.dialogs.Add (tmpDialog);

                        return value;
                }

                /// <summary>
                /// Looks up the dialog by ID, prefers the entry for the device's system language
                /// and falls back to the English entry; returns null when no dialog has the ID,
                /// which StWriteTxt treats as nothing to print. Each dialog is expected to include
                /// an English entry as that fallback.
                /// </summary>
                string Find (DialogIDs id) {
                        xml.Dialog dialog = texts.dialogs.Find (x => x.id == id);
                        if (dialog != null) {
                                xml.Lang item = dialog.langs.Find (y => y.lang == Application.systemLanguage);
                                if (item != null) {
                                        return item.txt;
                                }
                                return dialog.langs.Find (y => y.lang == SystemLanguage.English).txt;
                        }
                        return null;
                }

                /// <summary>
                /// Pre-wraps the text by growing it one character at a time; when the measured
                /// preferred width minus the scaled slack exceeds the box width, a newline goes
                /// after the last space so far. Example at scale 1: box 300 wide, prefix measuring
                /// 315, 315 - 10 &gt; 300, so the break is inserted; with no space yet, LastIndexOf
                /// gives -1 and the newline lands at index 0.
                /// </summary>
                LinkedList<char> GetCharsFromTxt (TextGenerator tg, string findText) {
                        string cTxtFind = string.Empty;
                        char[] arr = findText.ToCharArray ();
                        for (int i = 0, e = arr.Length; i < e; ++i) {
                                cTxtFind += arr[i];
                                // The box size and generation settings are read again for each
                                // character, and the box size is scaled by the same factor the
                                // generator uses, so both sides of the comparison are in the same
                                // units.
                                Vector2 textBoxRectSize = txt.rectTransform.rect.size;
                                TextGenerationSettings tgs = txt.GetGenerationSettings (textBoxRectSize);
                                textBoxRectSize *= tgs.scaleFactor;
                                if (tg.GetPreferredWidth (cTxtFind, tgs) - (int) (OFFSET_TEXT_HEIGHT * tgs.scaleFactor) > textBoxRectSize.x) {
                                        cTxtFind = cTxtFind.Insert (cTxtFind.LastIndexOf (' ') + 1, "\n");
                                }
                        }
                        return new LinkedList<char> (cTxtFind.ToCharArray ());
                }

                /// <summary>
                /// Clears the box and hides the face image, then checks every frame until something
                /// is queued.
                /// </summary>
                protected IEnumerator<bool> StIdle () {
                        txt.text = string.Empty;
                        img.gameObject.SetActive (false);
                        while (true) {
                                if (txts != null) {
                                        state.SetState (StShow);
                                        break;
                                }
                                yield return true;
                        }
                }

                /// <summary>
                /// Raises the animator's show flag and yields until the wait state is reached; the
                /// face image is enabled after the switch to writing.
                /// </summary>
                protected IEnumerator<bool> StShow () {
                        anim.SetBool ("show", true);
                        do {
                                yield return true;
                        } while (!isDialogAnimShow);
                        state.SetState (StWriteTxt);
                        img.gameObject.SetActive (true);
                }

                /// <summary>
                /// Lowers the show flag and yields until the out animation state is reached, then
                /// returns to idle.
                /// </summary>
                protected IEnumerator<bool> StHide () {
                        anim.SetBool ("show", false);
                        do {
                                yield return true;
                        } while (!isDialogAnimHide);
                        state.SetState (StIdle);
                }

                /// <summary>
                /// Takes the next queued entry off the front; an unknown ID skips printing and goes
                /// to a 0.5 s pause through the storage slot named time, which StWaitToRead reads.
                /// </summary>
                protected IEnumerator<bool> StWriteTxt () {
                        TextGenerator tg = new TextGenerator ();
                        DialogText dialogText = txts.First.Value;
                        txts.RemoveFirst ();

                        string findText = Find (dialogText.txtID);
                        if (findText == null) {
                                // Coś nie pykło
                                state.SetStorage ("time", 0.5f);
                                state.SetState (StWaitToRead);
                                yield break;
                        }

                        var chars2Print = GetCharsFromTxt (tg, findText);
                        bool isTryDeleteLine = false;

                        txt.text = string.Empty;
                        img.sprite = dialogText.img;
                        state.SetState (StIdle);

                        // The first character waits an extra 0.25 s, and after that one is printed
                        // every timeOutputChar seconds; with the default 0.2 the first one appears
                        // 0.45 s after this state starts.
                        float timeWrite = timeOutputChar + Time.time + 0.25f;
                        while (true) {
                                if (Time.time > timeWrite) {
                                        timeWrite = timeOutputChar + Time.time;

                                        // Set after a newline made the text taller than the box:
                                        // before the next character, everything up to and
                                        // including the first newline is removed, so the top line
                                        // scrolls off.
                                        if (isTryDeleteLine) {
                                                isTryDeleteLine = false;
                                                txt.text = txt.text.Remove (0, txt.text.IndexOf ('\n') + 1);
                                        }

                                        char c = chars2Print.First.Value;//aktualny znak
                                        chars2Print.RemoveFirst ();

                                        // Each printed character reads currentImg once, so the
                                        // sprite animation advances per character and not per
                                        // frame.
                                        img.sprite = dialogText.currentImg;
                                        txt.text += c;

                                        Vector2 textBoxRectSize = txt.rectTransform.rect.size;
                                        TextGenerationSettings tgs = txt.GetGenerationSettings (textBoxRectSize);
                                        textBoxRectSize *= tgs.scaleFactor;
                                        if (c == '\n') {
                                                // Only a newline can add a line, so the height is
                                                // measured only then; the preferred height minus the
                                                // scaled slack, if above the scaled box height,
                                                // marks the text as overflowing.
                                                isTryDeleteLine = tg.GetPreferredHeight (txt.text, tgs) - (int) (OFFSET_TEXT_HEIGHT * tgs.scaleFactor) > textBoxRectSize.y;
                                                // Analizuj poziomy wyświetlania tekstu
                                        }
                                }
                                // Checked every frame, so an empty text ends here on the first
                                // frame before any character is taken, and otherwise the entry's
                                // waitTime is stored right after the last character.
                                if (chars2Print.Count < 1) {
                                        state.SetStorage ("time", dialogText.waitTime);
                                        state.SetState (StWaitToRead);
                                        break;
                                }
                                yield return true;
                        }
                        // Restores the entry's default sprite after the loop ends.
                        img.sprite = dialogText.img;
                }

                protected IEnumerator<bool> StWaitToRead () {
                        // The stored pause is read, removed from storage and turned into an
                        // absolute deadline; it must have been stored as a float for the cast to
                        // work.
                        float time = (float) state.GetStorageAndClean ("time") + Time.time;
                        do {
                                yield return true;
                        } while (Time.time < time);

                        // With the queue empty the box hides and the queue is reset to null, so
                        // StIdle waits for a new OnWriteText; otherwise the next entry is written
                        // without hiding.
                        if (txts.Count < 1) {
                                state.SetState (StHide);
                                txts = null;
                        } else {
                                state.SetState (StWriteTxt);
                        }
                }
        }
}
