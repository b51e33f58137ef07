/*
 * Builds a detail page from a text body. MenuMain's message is the body itself when it contains a
 * colon; otherwise it is a key for the GetString API, whose result description becomes the body.
 * Each line split off at a <br> picks a prefab by its prefix and is anchored below the previous
 * block, so blocks stack in line order. The page slides in once all lines are done.
 */
using System.Collections;
using UnityEngine;

public class EventDetailScrollView : MonoBehaviour {
	public enum ITEM_TYPE {
		IMAGE,
		TEXT,
		HEADLINE,
		BUTTON,
		INVITE,
		SERIAL,
	};
	
	/// <summary>
	/// Indexed by ITEM_TYPE value, so the array order must match the enum.
	/// </summary>
	[SerializeField]
	protected GameObject[] prefabs;
	
	[SerializeField]
	protected UILabel pageTitle;
	[SerializeField]
	protected SlideAnimation pageTitleSlideAnimation;
	[SerializeField]
	protected SlideAnimation pageRootSlideAnimation;

	IEnumerator Start() {
		Transform lastTransform = null;
		string text = SingletonMonoBehaviour<MenuMain>.Instance.GetMessages() as string;
		string apiBody = string.Empty;

		// An empty or missing message sends the user back to Home.
		if (string.IsNullOrEmpty(text)) {
			SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.Home);
			yield break;
		}

		if (text.Contains(":")) {
			SingletonMonoBehaviour<MenuMain>.Instance.showFooter(false);
			SingletonMonoBehaviour<MenuMain>.Instance.showHeader(false);
			apiBody = text;
		} else {
			// 告知（詳細）
			SingletonMonoBehaviour<MenuMain>.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
			yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetString(text, (result) => {
				// If the call does not return OK, apiBody stays empty. It then splits into a
				// single empty line and no blocks are built.
				if (result.apiStatus == APIResult.STATUS.OK) {
					apiBody = System.Convert.ToString(((System.Collections.IDictionary)result.data["result"])["description"]);
				}
			}));

			SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
		}
		
		// At the same position Split uses the first matching separator in array order. The longer
		// forms come first so a <br> and its line break are consumed together, instead of the \r
		// or \n leading the next line and failing the prefix tests.
		string[] lines = apiBody.Split(new string[] { "<br>\r\n", "<br>\r", "<br>\n", "<br>"}, System.StringSplitOptions.None);
		
		pageTitle.enabled = false;

		bool needAnimation = false;

		for (int currentIndex = 0; currentIndex < lines.Length; currentIndex += 1) {
			yield return null;

			GameObject item = null;
			string currentLine = lines[currentIndex];

			if (currentLine.StartsWith("image:")) {
				item = NGUITools.AddChild(gameObject, prefabs[(int)ITEM_TYPE.IMAGE]);
				// lastTransform is null for the first block, so that block is not anchored.
				item.GetComponent<EventDetailItem>().SetAnchor(lastTransform);
				string url = currentLine.Substring("image:".Length);

				UITexture texture = item.GetComponent<UITexture>();
				yield return StartCoroutine(ResourceManager.GetTextureWithVersion(url, (tex) => {
					texture.mainTexture = tex;

					// Height follows the image's aspect ratio, at a width capped by both the
					// widget and the image. Example: widget 600 wide and image 800x400 give rate
					// 0.5, width 600, height 300.
					float rate = (float)tex.height / (float)tex.width;
					int width = Mathf.Min(texture.width, tex.width);
					texture.width = width;
					texture.height = (int)(width * rate);
				}));
				lastTransform = item.transform;
			} else if (currentLine.StartsWith("image_button:")) {
				// The fields are the target, then the image URL. The target is tried as a
				// MenuMain.Scenes name; when parsing throws, it becomes a URL opened on click.
				string[] texts = currentLine.Substring("image_button:".Length).Split(',');
				item = NGUITools.AddChild(gameObject, prefabs[(int)ITEM_TYPE.IMAGE]);
				item.GetComponent<EventDetailItem>().SetAnchor(lastTransform);
				string scene = texts[0];
				MenuMain.Scenes sceneType;
				try {
					sceneType =
						(MenuMain.Scenes)System.Enum.Parse(typeof(MenuMain.Scenes), scene);
					item.AddComponent<OnClickSceneChange>().SetScene(sceneType);
				} catch (System.Exception) {
					item.AddComponent<OnClickOpenURL>().url = scene;
				}

				string imageURL = texts[1];
				UITexture texture = item.GetComponent<UITexture>();
				yield return StartCoroutine(ResourceManager.GetTextureWithVersion(imageURL, (tex) => {
					texture.mainTexture = tex;
					
					float rate = (float)tex.height / (float)tex.width;
					int width = Mathf.Min(texture.width, tex.width);
					texture.width = width;
					texture.height = (int)(width * rate);
				}));
				lastTransform = item.transform;
			} else if (currentLine.StartsWith("text:")) {
				item = NGUITools.AddChild(gameObject, prefabs[(int)ITEM_TYPE.TEXT]);
				// 5 is the length of "text:".
				item.GetComponent<UILabel>().text = currentLine.Substring(5);
				item.GetComponent<EventDetailItem>().SetAnchor(lastTransform);
				lastTransform = item.transform;
			} else if (currentLine.StartsWith("headline:")) {
				item = NGUITools.AddChild(gameObject, prefabs[(int)ITEM_TYPE.HEADLINE]);
				EventDetailHeadLine headline = item.GetComponent<EventDetailHeadLine>();
				headline.text = currentLine.Substring("headline:".Length);
				headline.SetAnchor(lastTransform);
				// Headline and invite blocks hand over their bottom marker, not their root, as the
				// anchor for the next block.
				lastTransform = headline.anchorTarget;
			} else if (currentLine.StartsWith("button:")) {
				item = NGUITools.AddChild(gameObject, prefabs[(int)ITEM_TYPE.BUTTON]);
				// The line is split on every colon: field 1 is the label and field 2 the scene
				// name.
				string[] texts = currentLine.Split(':');
				item.GetComponent<EventDetailButton>().Set(texts[1], texts[2]);
				item.GetComponent<EventDetailItem>().SetAnchor(lastTransform);
				lastTransform = item.transform;
			} else if (currentLine.StartsWith("invite:")) {
				item = NGUITools.AddChild(gameObject, prefabs[(int)ITEM_TYPE.INVITE]); 
				EventDetailInviteFrame frame = item.GetComponent<EventDetailInviteFrame>();
				frame.SetAnchor(lastTransform);
				lastTransform = frame.anchorTarget;
			} else if (currentLine.StartsWith("serial:")) {
				item = NGUITools.AddChild(gameObject, prefabs[(int)ITEM_TYPE.SERIAL]);
				EventDetailSerialFrame frame = item.GetComponent<EventDetailSerialFrame>();
				frame.SetAnchor(lastTransform);
				lastTransform = item.transform;
			} else if (currentLine.StartsWith("event_name:")) {
				// Only the first event_name line sets the title and turns on its slide-in, and it
				// adds no block. Lines with no known prefix are skipped.
				if (!pageTitle.enabled) {
					needAnimation = true;
					pageTitle.enabled = true;
					pageTitle.text = currentLine.Substring("event_name:".Length);
				}
			}
		}

		GetComponent<UIScrollView>().ResetPosition();
		if (needAnimation) {
			pageTitleSlideAnimation.openAnimation();
		}

		pageRootSlideAnimation.openAnimation();
	}
}
