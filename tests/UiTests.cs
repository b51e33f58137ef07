/*
 * Builds small object trees by hand for the Marquee, SlideAnimation, ScrollPointer and
 * CommonDialog widgets. It wires their private fields with Set and reads them back with Get, then
 * runs frames through StandIn and checks positions, sprite names, active flags, widths and labels
 * at set frame counts. Those counts follow the widgets' tween durations, so a change in a duration
 * moves them. Dialog builds the common dialog's tree, and since it is internal and static, other
 * code in the assembly can call it too.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Scene;

/// What the first commit's widgets do with the NGUI/iTween replacements: the marquee, the slide-in panel,
/// the page dots and the common dialog's open and close.
public class UiTests : GameTest
{
	/// <summary>
	/// Casts a private field read through Scene.Get, so a test can hold the widget's own lists and
	/// components.
	/// </summary>
	internal static T Get<T>(object target, string field)
	{
		return (T)Scene.Get(target, field);
	}

	/// The common dialog as its scene holds it: three buttons, a scroll view for the text and a fading cover.
	internal static CommonDialog Dialog()
	{
		// The root stays inactive while its parts are added and wired, and becomes active only at
		// the end. That way its components find their fields already set when they start.
		var go = new GameObject("CommonDialog");
		go.SetActive(false);
		go.AddComponent<UISprite>();
		go.AddComponent<SlideAnimation>();
		var dialog = go.AddComponent<CommonDialog>();
		var frame = Obj<CommonDialogButtonFrame>("buttonFrame", go);
		var grid = Obj<UIGrid>("grid", frame.gameObject);
		var labels = new List<UILabel>();
		var buttons = new List<UIButton>();
		var sprites = new List<UISprite>();
		// Each of the three buttons gets a sound trigger, a sprite and a child label. The three
		// lists are index aligned: entry i of each belongs to button i.
		for (int i = 0; i < 3; i++)
		{
			var button = Obj<UIButton>("button" + i, grid.gameObject);
			button.gameObject.AddComponent<TriggerSE>();
			sprites.Add(button.gameObject.AddComponent<UISprite>());
			buttons.Add(button);
			labels.Add(Obj<UILabel>("label", button.gameObject));
		}
		Set(frame, "buttonLabel", labels);
		Set(frame, "button", buttons);
		Set(frame, "buttonSprite", sprites);
		Set(frame, "buttonGrid", grid);
		var scroll = Obj<UIScrollView>("mainContainer", go);
		scroll.gameObject.AddComponent<UIPanel>();
		scroll.verticalScrollBar = Obj<UIScrollBar>("scrollBar", scroll.gameObject);
		Set(dialog, "mainContainer", scroll);
		Set(dialog, "title", Obj<UILabel>("title", go));
		Set(dialog, "textOnlyContent", Obj<UILabel>("text", scroll.gameObject));
		Set(dialog, "buttonFrame", frame);
		// The cover is a separate object, not a child of the dialog. Its alpha tween is set to go
		// from 0 to 0.5 in 0.2 s and starts disabled.
		var cover = new GameObject("cover");
		cover.AddComponent<UISprite>();
		var alpha = cover.AddComponent<TweenAlpha>();
		alpha.enabled = false;
		alpha.from = 0f;
		alpha.to = 0.5f;
		alpha.duration = 0.2f;
		Set(dialog, "coverAlpha", alpha);
		Set(dialog, "coverCollider", cover.AddComponent<BoxCollider>());
		go.SetActive(true);
		return dialog;
	}

	[Fact]
	public void MarqueeSlidesLongTextInStaysThenScrollsItOutAndRepeatsButShortTextStops()
	{
		var go = new GameObject("Marquee");
		go.SetActive(false);
		var tween = go.AddComponent<TweenPosition>();
		tween.enabled = false;
		var marquee = go.AddComponent<Marquee>();
		Set(marquee, "labels", new List<UILabel> { Obj<UILabel>("label", go) });
		// Wiring the tween's finish to nextAnimation chains the steps: slide in, stay, scroll out,
		// repeat.
		tween.onFinished.Add(new EventDelegate(marquee.nextAnimation));
		go.SetActive(true);

		// 80 characters print 640 wide (+16 padding) in a 600 frame.
		marquee.text = new string('x', 80);
		// After a few frames the label is mid-slide between the right edge and 0. After 28 frames
		// it has landed at 0.
		StandIn.Frames(3);
		Assert.InRange(go.transform.localPosition.x, 1f, 599f);
		StandIn.Frames(25);
		Assert.Equal(0f, go.transform.localPosition.x);
		// After the stay, it has begun moving left.
		StandIn.Frames(30);
		Assert.InRange(go.transform.localPosition.x, -60f, -1f);
		// Out at 60 a second (656 / 60 = 10.9 s), then in again from the right.
		Assert.True(StandIn.RunUntil(() => go.transform.localPosition.x > 0f, 400));
		// A clock past 12 s shows that the 10.9 s scroll-out took its time before the text came
		// back in.
		Assert.True(Time.time > 12f);
		StandIn.Frames(60);
		// 60 frames after coming back it is left of 0 again, so the cycle repeats.
		Assert.True(go.transform.localPosition.x < 0f);

		marquee.text = "short";
		// Text that fits stays at 0 and never scrolls.
		StandIn.Frames(120);
		Assert.Equal("short", marquee.text);
		Assert.Equal(0f, go.transform.localPosition.x);
	}

	[Fact]
	public void SlideAnimationOpensFromTheOffsetClosesBackAndRunsTheCloseCallbackOnce()
	{
		var go = new GameObject("Panel");
		go.transform.localPosition = new Vector3(10f, 20f, 0f);
		// Adding the component moves the panel 640 to the right of its placed position: 10 + 640 =
		// 650, with y kept. That is the closed position.
		var slide = go.AddComponent<SlideAnimation>();
		Assert.Equal(new Vector3(650f, 20f, 0f), go.transform.localPosition);

		// Opening tweens back to the placed position. It is partway after 4 frames and has landed
		// after 12.
		slide.openAnimation();
		StandIn.Frames(4);
		Assert.InRange(go.transform.localPosition.x, 11f, 649f);
		StandIn.Frames(8);
		Assert.Equal(new Vector3(10f, 20f, 0f), go.transform.localPosition);

		int closed = 0;
		// Closing returns to the offset position and calls the callback exactly once.
		slide.closeAnimationWithCallback(() => closed++);
		StandIn.Frames(12);
		Assert.Equal(new Vector3(650f, 20f, 0f), go.transform.localPosition);
		Assert.Equal(1, closed);

		// Skipped: it lands at once, and the close callback does not run again.
		slide.SkipAnimation();
		// After SkipAnimation the open lands with no frames run.
		slide.openAnimation();
		Assert.Equal(new Vector3(10f, 20f, 0f), go.transform.localPosition);
		// Two more frames show that the earlier close callback does not run again.
		StandIn.Frames(2);
		Assert.Equal(1, closed);
	}

	[Fact]
	public void ScrollPointerCentresItsDotsAndLightsOnlyTheCurrentPage()
	{
		var template = new GameObject("dot");
		template.AddComponent<UISprite>().spriteName = "circle_off";
		var pointer = new GameObject("Pointer").AddComponent<ScrollPointer>();
		pointer._ObjPointer = template;
		// _maxPointerNum is the dot count that InitPointer(0) falls back on. Each dot is a copy of
		// the template.
		Set(pointer, "_maxPointerNum", 3);

		// A count of 0 keeps the scene's number of dots.
		pointer.InitPointer(0);
		// Three dots spaced 20 apart and centred on 0 sit at -20, 0 and 20. Page 0 is lit first.
		var dots = Get<List<GameObject>>(pointer, "_pointerList");
		Assert.Equal(new[] { -20f, 0f, 20f }, dots.ConvertAll(d => d.transform.localPosition.x));
		Assert.Equal(new[] { "circle_on", "circle_off", "circle_off" }, dots.ConvertAll(d => d.GetComponent<UISprite>().spriteName));

		// changeNumber takes a zero-based page, so 2 lights the third dot and turns the first off.
		pointer.changeNumber(2);
		Assert.Equal(new[] { "circle_off", "circle_off", "circle_on" }, dots.ConvertAll(d => d.GetComponent<UISprite>().spriteName));
	}

	[Fact]
	public void CommonDialogShowsTheSetButtonsAndAClickRunsTheActionThenHidesAfterTheCoverFade()
	{
		var dialog = Dialog();
		var buttons = Get<List<UIButton>>(dialog.button, "button");
		var text = Get<UILabel>(dialog, "textOnlyContent");
		var cover = Get<BoxCollider>(dialog, "coverCollider");
		int ran = 0;
		dialog.SetSize(600, 200);
		dialog.ContentText = "body";
		dialog.button.SetButton(0, "OK", () => ran++);
		dialog.button.SetButtonBlack(4, "Back");	// 4 wraps to button 1
		dialog.OpenDialog();
		// Fifteen frames let the open run. SetSize has set the sprite's width to 600, and the
		// cover collider is on.
		StandIn.Frames(15);
		Assert.True(dialog.gameObject.activeSelf);
		Assert.True(cover.enabled);
		Assert.Equal(600, dialog.GetComponent<UISprite>().width);
		// Only buttons 0 and 1 were set, so button 2 stays hidden.
		Assert.Equal(new[] { true, true, false }, buttons.ConvertAll(b => b.gameObject.activeSelf));
		Assert.Equal("Back", Get<List<UILabel>>(dialog.button, "buttonLabel")[1].text);

		// The click runs the action at once, before any frame, while the hide waits for the close.
		dialog.button.OnClick(0);
		Assert.Equal(1, ran);
		StandIn.Frames(15);
		Assert.False(dialog.gameObject.activeSelf);
		Assert.False(cover.enabled);
		// After the close, the text is cleared and the width is back at 550 rather than the 600
		// that was set.
		Assert.Equal("", text.text);
		Assert.Equal(550, dialog.width);

		// While the cover is kept (a retry in flight) closing does not hide it; letting the cover go does.
		dialog.button.SetButton("Retry");
		dialog.OpenDialog();
		Assert.Equal(new[] { true, false, false }, buttons.ConvertAll(b => b.gameObject.activeSelf));
		// While isCoverContinue is set, the close leaves the dialog shown. Clearing it lets the
		// hide go through within 15 frames.
		dialog.isCoverContinue = true;
		dialog.button.OnClick(0);
		StandIn.Frames(15);
		Assert.True(dialog.gameObject.activeSelf);
		dialog.isCoverContinue = false;
		StandIn.Frames(15);
		Assert.False(dialog.gameObject.activeSelf);
	}
}
