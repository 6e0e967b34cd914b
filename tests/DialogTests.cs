/*
 * Drives the dialog box one engine frame at a time and records, in the shown list, each text the
 * box displays, so tests can check the whole sequence after the fact. MakeBox must run first: it
 * builds a UIDialog root with a dialogbox child holding an Animator, a facebox Image and a textbox
 * Text whose RectTransform size sets the wrapping area. Queue then hands DialogText entries to a
 * new activator. Step and RunUntil advance the shared Engine clock and record.
 */
using System.Collections.Generic;
using Quantized.Game.UIDialog;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogTests : EngineTest
{
	Animator anim;
	Image face;
	Text text;
	// Every text the box showed, in order, each once.
	readonly List<string> shown = new List<string> ();

	void MakeBox (float width, float height)
	{
		var root = new GameObject ("UIDialog");
		root.AddComponent<UIDialog> ().timeOutputChar = 0.05f;
		var box = new GameObject ("dialogbox");
		box.transform.SetParent (root.transform);
		anim = box.AddComponent<Animator> ();
		// Maps the show flag to a state name, so the animator reports Dialog_wait while the box is
		// shown and Dialog_out once it is hidden.
		anim.controller = a => a.GetBool ("show") ? "Dialog_wait" : "Dialog_out";
		var faceObject = new GameObject ("facebox");
		faceObject.transform.SetParent (box.transform);
		face = faceObject.AddComponent<Image> ();
		var textObject = new GameObject ("textbox");
		textObject.transform.SetParent (box.transform);
		text = textObject.AddComponent<Text> ();
		// Width and height bound the text; the long-text test shrinks them to 150 by 30 to force
		// breaks and a dropped line.
		textObject.AddComponent<RectTransform> ().rect = new Rect (0f, 0f, width, height);
		// Lets the new components run their first frame before anything is queued.
		Engine.Step ();
	}

	void Queue (params DialogText[] texts)
	{
		var go = new GameObject ("activator");
		// The activator stays inactive until its dialogs are assigned, so it never activates with
		// an empty list.
		go.SetActive (false);
		go.AddComponent<UIDialogActivator> ().dialogs = texts;
		go.SetActive (true);
	}

	static DialogText Say (DialogIDs id, float waitTime = 0.5f)
	{
		return new DialogText { txtID = id, waitTime = waitTime };
	}

	// One frame, noting the box's text when it changed.
	void Step ()
	{
		Engine.Step ();
		// Comparing only with the last entry records a held text once, but records it again if it
		// comes back later, as the empty text does at the start and end.
		if (shown.Count == 0 || shown [shown.Count - 1] != text.text)
			shown.Add (text.text);
	}

	void RunUntil (float time)
	{
		// If the clock has already passed time, no frame runs.
		while (Time.time < time)
			Step ();
	}

	[Fact]
	public void TwoQueuedTextsAreTypedInOrderACharacterAtATimeThenTheBoxHides ()
	{
		MakeBox (400f, 100f);
		Sprite still = new Sprite (), talkA = new Sprite (), talkB = new Sprite ();
		DialogText first = Say (DialogIDs.empty);
		first.img = still;
		first.imgs = new[] { talkA, talkB };
		first.imgsSkipCount = 1;
		Queue (first, Say (DialogIDs.welcome));
		var faces = new HashSet<Sprite> ();
		// "Ready!" is the first entry's full text; each frame's face sprite is collected while it
		// is typed, expecting both talk frames to appear.
		while (text.text != "Ready!") {
			Step ();
			faces.Add (face.sprite);
		}
		Assert.True (anim.GetBool ("show"));
		Assert.Contains (talkA, faces);
		Assert.Contains (talkB, faces);
		RunUntil (Time.time + 0.1f);
		// About 0.1 s after typing ends, the face goes back to the still img.
		Assert.Equal (still, face.sprite);
		RunUntil (Time.time + 5f);

		string second = "Welcome! Find the blueprints and get out alive.";
		Assert.Equal (string.Empty, shown [0]);
		// Typing one character per recorded entry puts "W" at start, "We" at start + 1, and so on,
		// ending with the full sentence; start > 0 because the empty text and the first entry come
		// earlier.
		int start = shown.IndexOf (second.Substring (0, 1));
		Assert.True (start > 0);
		for (int i = 0; i < second.Length; i++)
			Assert.Equal (second.Substring (0, i + 1), shown [start + i]);
		// After the last wait the text is cleared and show is turned off.
		Assert.Equal (string.Empty, shown [shown.Count - 1]);
		Assert.False (anim.GetBool ("show"));
	}

	[Fact]
	public void ALongTextIsBrokenToTheBoxWidthAndItsTopLineDroppedWhenFull ()
	{
		// 14 px font: a character is 7 px wide, a line 14 px high; the box allows 10 px more.
		MakeBox (150f, 30f);
		Queue (Say (DialogIDs.welcome, 5f));
		RunUntil (4f);

		foreach (string seen in shown) {
			string[] lines = seen.Split ('\n');
			Assert.True (lines.Length <= 3, seen);
			foreach (string line in lines)
				Assert.True (line.TrimEnd (' ').Length * 7 - 10 <= 150, line);
		}
		// When a third line begins, the top line "Welcome! Find the " is dropped and the remaining
		// lines move up.
		Assert.Contains ("Welcome! Find the \nblueprints and get out \n", shown);
		Assert.Contains ("blueprints and get out \na", shown);
		Assert.Equal ("blueprints and get out \nalive.", text.text);
	}

	[Fact]
	public void AnIdWithNoDialogIsPassedOverAfterHalfASecond ()
	{
		MakeBox (400f, 100f);
		float queued = Time.time;
		Queue (Say ((DialogIDs)99), Say (DialogIDs.empty));
		while (text.text == string.Empty)
			Step ();
		// Show and write take a few frames, the first character timeOutputChar + 0.25 s.
		float typedAfter = Time.time - queued;
		// With waitTime 0.5 for the unknown id 99, the next text's first character is expected
		// between 0.8 and 0.95 s after queuing.
		Assert.InRange (typedAfter, 0.5f + 0.3f, 0.5f + 0.45f);
		RunUntil (Time.time + 1f);
		Assert.Contains ("Ready!", shown);
	}

	[Fact]
	public void TheSystemLanguagePicksTheTextElseEnglish ()
	{
		Application.systemLanguage = SystemLanguage.Polish;
		MakeBox (400f, 100f);
		Queue (Say (DialogIDs.welcome));
		RunUntil (4f);
		// Polish has its own text; German has none, so the second run expects the English
		// sentence.
		Assert.Contains ("Witaj! Znajdź plany i wyjdź stąd żywy.", shown);

		// The second RunUntil (4f) only runs frames because Reset restarts the clock; shown is a
		// field, so it is cleared by hand.
		Engine.Reset ();
		shown.Clear ();
		Application.systemLanguage = SystemLanguage.German;
		MakeBox (400f, 100f);
		Queue (Say (DialogIDs.welcome));
		RunUntil (4f);
		Assert.Contains ("Welcome! Find the blueprints and get out alive.", shown);
	}
}
