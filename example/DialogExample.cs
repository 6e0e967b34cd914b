/*
 * Builds the dialog hierarchy by hand: root, dialog box, face image and a 150 by 30 text box. Its
 * animator stays in Dialog_wait while show is true. The welcome dialog is queued through an
 * activator, and the text box is printed whenever it changes during 250 frames.
 */
using System;
using Quantized.Game.UIDialog;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Builds the dialog box, queues one dialog and prints the box's text as it is typed.</summary>
static class DialogExample
{
	public static void Run ()
	{
		var root = new GameObject ("UIDialog");
		root.AddComponent<UIDialog> ().timeOutputChar = 0.05f;
		var box = new GameObject ("dialogbox");
		box.transform.SetParent (root.transform);
		box.AddComponent<Animator> ().controller = a => a.GetBool ("show") ? "Dialog_wait" : "Dialog_out";
		new GameObject ("facebox").AddComponent<Image> ().transform.SetParent (box.transform);
		var textbox = new GameObject ("textbox");
		textbox.transform.SetParent (box.transform);
		Text text = textbox.AddComponent<Text> ();
		textbox.AddComponent<RectTransform> ().rect = new Rect (0f, 0f, 150f, 30f);

		var activator = new GameObject ("activator");
		// The activator stays inactive until its dialogs are set, so it is switched on only with
		// its queue filled.
		activator.SetActive (false);
		activator.AddComponent<UIDialogActivator> ().dialogs = new[] { new DialogText { txtID = DialogIDs.welcome } };
		activator.SetActive (true);

		// The loop compares against the last printed text, so only changes are printed, with line
		// breaks shown as " / ".
		string last = text.text;
		for (int frame = 0; frame < 250; frame++) {
			Engine.Step ();
			if (text.text != last) {
				last = text.text;
				Console.WriteLine ("[" + last.Replace ("\n", " / ") + "]");
			}
		}
	}
}
