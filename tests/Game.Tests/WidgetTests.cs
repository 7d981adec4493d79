// In-process, alone (the engine's objects are the process's): the Rennotra.UI widgets built as the
// README's example builds them.
using Rennotra.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[CollectionDefinition ("Widgets", DisableParallelization = true)]
[Collection ("Widgets")]
public class WidgetTests {
	// An Outline is a Shadow too: each state's outline and shadow flags switch their own effect, on
	// the background (an Outline and then a Shadow), a text and an image (an Outline each).
	[Fact]
	public void ButtonStatesSwitchOutlinesAndShadowsApart () {
		Transform canvas = new GameObject ("Canvas", typeof (RectTransform), typeof (Canvas)).transform;
		GameObject Widget (string name) {
			var go = new GameObject (name, typeof (RectTransform));
			go.SetActive (false);
			go.transform.SetParent (canvas, false);
			return go;
		}
		GameObject b = Widget ("Button");
		var button = b.AddComponent<SimpleButton> ();
		button.backgroundImage = Widget ("Background").AddComponent<Image> ();
		Outline backgroundOutline = button.backgroundImage.gameObject.AddComponent<Outline> ();
		Shadow backgroundShadow = button.backgroundImage.gameObject.AddComponent<Shadow> ();
		button.texts = new[] { Widget ("Label").AddComponent<Text> () };
		Outline textOutline = button.texts[0].gameObject.AddComponent<Outline> ();
		button.images = new[] { Widget ("Icon").AddComponent<Image> () };
		Outline imageOutline = button.images[0].gameObject.AddComponent<Outline> ();
		button.onState = new SimpleButton.ButtonStateData { backgroundShadow = false, textShadows = false, imageShadows = false };
		button.offState = new SimpleButton.ButtonStateData { backgroundOutline = false, textOutlines = false, imageOutlines = false };
		bool[] Enabled () => new[] { backgroundOutline.enabled, backgroundShadow.enabled, textOutline.enabled, imageOutline.enabled };
		b.SetActive (true);
		Assert.Equal (new[] { true, false, true, true }, Enabled ());
		button.SetToggleGraphics (false);
		Assert.Equal (new[] { false, true, false, false }, Enabled ());
	}
}
