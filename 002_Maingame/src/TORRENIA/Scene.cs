/*
 * Per-scene settings component. Awake fixes the UI root's scaling and picks up a scene-specific
 * marquee text from the cached boot telop data. Start applies that text and the header, footer and
 * background flags, then runs onStart. Open and Close run their own delegate lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TORRENIA
{
    [AddComponentMenu("TORRENIA/Scene Event Trigger")]
    public class Scene : MonoBehaviour
    {
        public bool requireHeader = true;
        public bool requireFooter = true;
        public bool requireBg = true;

        public string marqueeText = string.Empty;

        public List<EventDelegate> onStart = new List<EventDelegate>();
        public List<EventDelegate> onOpen = new List<EventDelegate>();
        public List<EventDelegate> onClose = new List<EventDelegate>();

        void Awake()
        {
            // UIViewRootのデザイン解像度設定
            UIRoot c = gameObject.GetComponentInChildren<UIRoot>();

            if (c != null)
            {
                c.scalingStyle = UIRoot.Scaling.FixedSize;
                // Fixed-size scaling with manualHeight 960 lays the UI out as if the screen were
                // 960 units tall.
                c.manualHeight = 960;
            }

            // キャシュにメッセージの保持データを取得
            object b = Cache.getInstance().get(Defs.CACHE_KEY.BOOT_TELOP);
            if (b != null)
            {
                Dictionary<string, object> dic = (Dictionary<string, object>)b;
                // The cached dictionary is keyed by GameObject name; an empty entry keeps the
                // inspector text.
                if (dic.ContainsKey(gameObject.name))
                {
                    string str = dic[gameObject.name].ToString();
                    if (0 < str.Length)
                    {
                        this.marqueeText = str;
                    }
                }
            }
        }

        void Start()
        {
            SingletonMonoBehaviour<Telop>.Instance.text = this.marqueeText;
            // MenuMainが存在しない場合はそのまま。
            try
            {
                SingletonMonoBehaviour<MenuMain>.Instance.showBg(requireBg);
                SingletonMonoBehaviour<MenuMain>.Instance.showFooter(requireFooter);
                SingletonMonoBehaviour<MenuMain>.Instance.showHeader(requireHeader);
            }
            catch (NullReferenceException)
            {
            }

            // onStart runs after the header, footer and background state are applied, even when
            // MenuMain is missing.
            EventDelegate.Execute(onStart);
        }

        void Open()
        {
            EventDelegate.Execute(onOpen);
        }

        void Close()
        {
            EventDelegate.Execute(onClose);
        }
    }
}
