/*
 * Spawns popup prefabs from the "Popup" pool and tracks three separate slots: one window
 * (currentPopup, plus currentInput for windows with an input field), one timed notification and
 * one loading popup. A Show method first prepares the window, which spawns it, sets its texts and
 * stores the callback by delegate type. It then wires NGUI buttons, inputs and toggles back to
 * ButtonPressed, InputSubmitted and ToggleChanged. Next it plays the enter tween, raises
 * OnPopupStarted with the prefab name and tweens in the decor objects. HidePopup empties the slot
 * at once, despawns after despawnDelay and tweens the decors out, which can raise OnPopupEnded.
 * The callbacks live in shared fields, so only the latest window's handlers fire.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace Elnovex
{
    /// <summary>
    /// Popup manager.
    /// 
    /// This class spawns and manages popups.
    /// 
    /// You call the Show() methods to spawn a prefab, and the HidePopup() method does the reverse. For efficiency reasons, popups are spawned/despawned from a memory pool.
    /// 
    /// 
    /// </summary>
    public class GoodPopupManager : ElnovexSingleton<GoodPopupManager>
    {
        #region Delegates
        // general delegate for popup event
        public delegate void PopupEndedDelegate (string popup);
        /// <summary>
        /// Both delegates carry the popup's GameObject name, which PreparePopup and
        /// PreparePopupWindow set to the prefab string, so listeners compare it with prefab names.
        /// </summary>
        public delegate void PopupStartedDelegate (string popup);
        
        // general event for popup start
        public static event PopupStartedDelegate OnPopupStarted;
        
        // general event for popup end
        public static event PopupEndedDelegate OnPopupEnded;
        
        // Method variable - appropriate methods are attached based on popup type
        protected UnityEngine.Events.UnityAction<int> buttonCallbackMethod;

        // Method variable - appropriate methods are attached based on popup type
        protected UnityEngine.Events.UnityAction<string> inputCallbackMethod;

        /// <summary>
        /// Set only by ShowVerificationPopup when it gets a toggle callback, and read by
        /// ToggleChanged; it is cleared with the other two callbacks on every prepare.
        /// </summary>
        protected UnityEngine.Events.UnityAction<bool> toggleCallbackMethod;
        #endregion

        #region Variables
        /// <summary>
        /// Seconds that CoHidePopup waits before rewinding and despawning a hidden window.
        /// WaitForSeconds counts scaled time, so while Time.timeScale is 0 the despawn waits.
        /// </summary>
        [SerializeField]
        private float despawnDelay;

        /// <summary>
        /// ShowOverlay and HideOverlay also switch this object on and off directly for the loading
        /// popup, outside the decor list.
        /// </summary>
        [SerializeField]
        protected GameObject overlay;
        [SerializeField]
        protected GameObject leftDecor;
        [SerializeField]
        protected GameObject rightDecor;
        [SerializeField]
        protected GameObject topDecor;

        // Only set during popup spawning, so that the popup can be reset, hidden, etc.
		public GoodPopupWindow currentPopup;
		/// <summary>
		/// Notification slot, filled by PrepareTimed and emptied only by HideNotification once the
		/// exit animation has ended.
		/// </summary>
		protected GoodPopupTimed currentTimed;
		/// <summary>
		/// Loading slot, kept apart from currentPopup so that a loading popup can show alongside a
		/// window.
		/// </summary>
		protected GoodPopupLoading currentLoading;
		/// <summary>
		/// Holds the window that carries an input field; set by the input, registration and
		/// verification popups and read by InputSubmitted, ToggleChanged and
		/// ChangeInputPopupStatus.
		/// </summary>
		protected GoodPopupInput currentInput;

        /// <summary>
        /// Decors of the showing window, kept so that HideDecors tweens out the same set and
        /// HideLoadingPopup can tell whether a window holds the overlay; null when there are none.
        /// </summary>
        public List<PopupDecors> decorList;
        /// <summary>
        /// Recorded by ShowDecors and passed to OnPopupEnded. A window shown with null decors never
        /// raises OnPopupEnded, because HideDecors then returns before any tween-out.
        /// </summary>
        private string lastPopupName = string.Empty;
        #endregion

        #region Logic
        // Should be singleton
        protected override void Awake()
        {
            base.Awake();
        }

        public bool HasActivePopup { get { return currentPopup != null; } }
        public bool HasTimedPopup { get { return currentTimed != null; } }

        /// <summary>
        /// Must run after a prepare call, since it reads currentPopup.name. A null list returns
        /// before decorList or lastPopupName change. Otherwise the list replaces decorList and each
        /// listed decor that is assigned tweens in; for example, { Overlay } enables only the
        /// overlay.
        /// </summary>
        public void ShowDecors(List<PopupDecors> decors)
        {
            if (decors == null)
                return;

            decorList = decors;

            if (leftDecor != null && decors.Contains(PopupDecors.Left))
            {
                TweenInDecor(leftDecor);
            }

            if (rightDecor != null && decors.Contains(PopupDecors.Right))
            {
                TweenInDecor(rightDecor);
            }

            if (topDecor != null && decors.Contains(PopupDecors.Top))
            {
                TweenInDecor(topDecor);
            }

            if (overlay != null && decors.Contains(PopupDecors.Overlay))
            {
                TweenInDecor(overlay);
            }

            lastPopupName = currentPopup.name;
        }

        /// <summary>
        /// Tweens out exactly the decors that ShowDecors recorded, then drops the list so that a
        /// second call does nothing.
        /// </summary>
        public void HideDecors()
        {
            if (decorList == null)
                return;

            if (leftDecor != null && decorList.Contains(PopupDecors.Left))
            {
                TweenOutDecor(leftDecor);
            }

            if (rightDecor != null && decorList.Contains(PopupDecors.Right))
            {
                TweenOutDecor(rightDecor);
            }

            if (topDecor != null && decorList.Contains(PopupDecors.Top))
            {
                TweenOutDecor(topDecor);
            }

            if (overlay != null && decorList.Contains(PopupDecors.Overlay))
            {
                TweenOutDecor(overlay);
            }

            decorList = null;
        }

        /// <summary>
        /// Activates the object before playing so the tween runs on a visible object. Rewinding
        /// first makes "enter" start from its beginning even if the object was shown before.
        /// </summary>
        private void TweenInDecor(GameObject obj)
        {
            NGUITools.SetActive(obj, true);

            DG.Tweening.DOTweenAnimation anim = obj.GetComponent<DG.Tweening.DOTweenAnimation>();
            if (anim != null)
            {
                obj.GetComponent<DG.Tweening.DOTweenAnimation>().DORewind();
                obj.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayById("enter");
                return;
            }
        }

        private void TweenOutDecor(GameObject obj)
        {
            // With a DOTweenAnimation this only starts the "exit" tween; it neither deactivates
            // the object nor raises OnPopupEnded. Without one, OnTweenOutDecor does both at once.
            DG.Tweening.DOTweenAnimation anim = obj.GetComponent<DG.Tweening.DOTweenAnimation>();
            if (anim != null)
            {
                anim.DOPlayById("exit");
                return;
            }

            OnTweenOutDecor(obj);
        }

        /// <summary>
        /// Raises OnPopupEnded once per call and then clears the name. When two decors without
        /// animations go out, the first call reports the popup name and the second reports an empty
        /// string.
        /// </summary>
        public void OnTweenOutDecor(GameObject obj)
        {
            NGUITools.SetActive(obj, false);

            // Popup has ended.
            if (OnPopupEnded != null)
                OnPopupEnded (lastPopupName);

            lastPopupName = string.Empty;
        }

        public void ShowLoadingPopup()
        {
			// Only one loading popup at a time: a second call while one shows returns early. The
			// overlay is switched on directly rather than through decors, so decorList is left
			// alone.
			if (currentLoading != null)
				return;

            PrepareLoading("Loading-Popup");
            ShowOverlay();
        }

        public void HideLoadingPopup()
        {
			if (currentLoading == null)
				return;

            PathologicalGames.PoolManager.Pools["Popup"].Despawn(currentLoading.transform);
            currentLoading = null;

            // The overlay ShowLoadingPopup turned on goes too, unless a window's decors hold it.
            if (decorList == null || !decorList.Contains(PopupDecors.Overlay))
                HideOverlay();
        }

        /// <summary>
        /// The one-, two- and three-button forms need the prefab to have at least that many entries
        /// in Buttons; button i is wired to report index i to ButtonPressed.
        /// </summary>
        public void ShowGenericPopup(string prefabString, string titleText, string bodyText, string button1Text, UnityEngine.Events.UnityAction<int> buttonCallbackMethod, List<PopupDecors> decors = null)
        {
			if (currentPopup != null)
				return;

            GoodPopupWindow popup = PreparePopupWindow(prefabString, titleText, bodyText, buttonCallbackMethod);

            AddButton(popup.Buttons[0], 0, button1Text);

            ShowPopup();
            ShowDecors(decors);
        }

        public void ShowGenericPopup(string prefabString, string titleText, string bodyText, string button1Text, string button2Text, UnityEngine.Events.UnityAction<int> buttonCallbackMethod, List<PopupDecors> decors = null)
        {
			if (currentPopup != null)
				return;

            GoodPopupWindow popup = PreparePopupWindow(prefabString, titleText, bodyText, buttonCallbackMethod);

            AddButton(popup.Buttons[0], 0, button1Text);
            AddButton(popup.Buttons[1], 1, button2Text);

            ShowPopup();
            ShowDecors(new List<PopupDecors>{ PopupDecors.Overlay });
        }

        public void ShowGenericPopup(string prefabString, string titleText, string bodyText, string button1Text, string button2Text, string button3Text, UnityEngine.Events.UnityAction<int> buttonCallbackMethod)
        {
			if (currentPopup != null)
				return;

            GoodPopupWindow popup = PreparePopupWindow(prefabString, titleText, bodyText, buttonCallbackMethod);

            AddButton(popup.Buttons[0], 0, button1Text);
            AddButton(popup.Buttons[1], 1, button2Text);
            AddButton(popup.Buttons[2], 2, button3Text);

            ShowPopup();
            ShowDecors(new List<PopupDecors>{ PopupDecors.Overlay });
        }

        /// <summary>
        /// Wires every button in the prefab with its own index. It passes empty strings, so the
        /// prefab's own button labels and body text stay.
        /// </summary>
        public void ShowGenericPopup(string prefabString, UnityEngine.Events.UnityAction<int> buttonCallback, List<PopupDecors> decors = null)
        {
            GoodPopupWindow popup = PreparePopup(prefabString, string.Empty, buttonCallback);

            for(int i = 0; i < popup.Buttons.Count; i++)
            {
                AddButton(popup.Buttons[i], i, string.Empty);
            }

            ShowPopup();
            ShowDecors(new List<PopupDecors>{ PopupDecors.Overlay });
        }

        public void ShowErrorPopup (string text, string button1Text, UnityEngine.Events.UnityAction<int> buttonCallbackMethod)
        {
            Debug.Log("ShowErrorPopup");
			if (currentPopup != null)
				return;

			// Uses the fixed "error-popup" prefab. The text goes to the body, and the title keeps
			// whatever the prefab has, since PreparePopup sets none.
			GoodPopupWindow popup = PreparePopup ("error-popup", text, buttonCallbackMethod);

			AddButton (popup.Buttons [0], 0, button1Text);

			ShowPopup ();
            ShowDecors(new List<PopupDecors>{ PopupDecors.Overlay });
		}

		public void ShowInputPopup (string text, string button1Text, string placeholderPrompt, string defaultInputText, UnityEngine.Events.UnityAction<string> inputCallbackMethod)
		{
            Debug.Log("ShowInputPopup");
			if (currentPopup != null)
				return;

			// The string callback lands in inputCallbackMethod and leaves buttonCallbackMethod
			// null. The button therefore reports nothing to the caller and only closes the window
			// if HideOnButtonPressed is set.
			GoodPopupWindow popup = PreparePopup ("input-popup", text, inputCallbackMethod);

			AddButton (popup.Buttons[0], 0, button1Text);

			// The prefab must carry a GoodPopupInput component for this cast and for AddInput to
			// work.
			GoodPopupInput inputPopup = popup as GoodPopupInput;
			AddInput (inputPopup.input, placeholderPrompt, defaultInputText);

            this.currentInput = inputPopup;
			ShowPopup ();
            ShowDecors(new List<PopupDecors>{ PopupDecors.Overlay });
		}

        public void ShowRegistrationPopup(string bodyText, UnityEngine.Events.UnityAction<int> buttonCallbackMethod, string placeholderPrompt, string defaultInputText, UnityEngine.Events.UnityAction<string> inputCallbackMethod, List<PopupDecors> decors = null)
        {
            if (currentPopup != null)
                return;

            GoodPopupWindow popup = PreparePopup("Register-Popup", bodyText, buttonCallbackMethod);

            for(int i = 0; i < popup.Buttons.Count; i++)
            {
                AddButton(popup.Buttons[i], i, string.Empty);
            }

            GoodPopupInput inputPopup = popup as GoodPopupInput;
            AddInput (inputPopup.input, placeholderPrompt, defaultInputText);
            // Assigned after PreparePopup, which clears all three callbacks; this order keeps both
            // the button handler and the input handler.
            this.inputCallbackMethod = inputCallbackMethod;

            this.currentInput = inputPopup;
            ShowPopup();
            ShowDecors(new List<PopupDecors>{ PopupDecors.Overlay });
        }

        public void ShowMysteryBoxPopup(string titleText, string bodyText, UnityEngine.Events.UnityAction<int> buttonCallbackMethod)
        {
            if (currentPopup != null)
                return;

            GoodPopupWindow popup = PreparePopupWindow("MysteryBox-Popup", titleText, bodyText, buttonCallbackMethod);

            AddButtonMysBox(popup.Buttons[0], 0, string.Empty);

            ShowPopup();
            ShowDecors(new List<PopupDecors>{ PopupDecors.Overlay });
        }

        public void ShowVerificationPopup(string bodyText, string button1Text, string button2Text, UnityEngine.Events.UnityAction<int> buttonCallbackMethod, string placeholderPrompt, string defaultInputText, UnityEngine.Events.UnityAction<string> inputCallbackMethod, string toggleText, UnityEngine.Events.UnityAction<bool> toggleCallbackMethod, List<PopupDecors> decors = null)
        {
            if (currentPopup != null)
                return;

            GoodPopupWindow popup = PreparePopup("Verify-Popup", bodyText, buttonCallbackMethod);

            AddButton(popup.Buttons[0], 0, button1Text);
            AddButton(popup.Buttons[1], 1, button2Text);
            // The third button gets no text and keeps its prefab label.
            AddButton(popup.Buttons[2], 2, string.Empty);

            GoodPopupInput inputPopup = popup as GoodPopupInput;
            AddInput (inputPopup.input, placeholderPrompt, defaultInputText);
            this.inputCallbackMethod = inputCallbackMethod;

            // Without a toggle callback the toggle is not wired here, and ToggleChanged does
            // nothing while toggleCallbackMethod stays null from PreparePopup.
            if (toggleCallbackMethod != null)
            {
                // Needs the prefab to carry GoodPopupVerify; ToggleChanged later reads the same
                // object through currentInput.
                GoodPopupVerify verifyPopup = popup as GoodPopupVerify;
                AddToggle(verifyPopup.toggle);
                this.toggleCallbackMethod = toggleCallbackMethod;
            }

            this.currentInput = inputPopup;
            ShowPopup();
            ShowDecors(decors);
        }

        public void ChangeInputPopupStatus(string status)
        {
            // Does nothing when no window with an input field is showing.
            if (currentInput == null)
                return;

            currentInput.Status = status;
        }

        public void HideInput()
        {
            // Unlike HidePopup, this despawns at once with no despawnDelay and rewinds only the
            // first DOTweenAnimation, so currentPopup must have one. It runs only while
            // currentInput is set, so windows without an input are left showing.
            if (currentInput == null)
                return;

            currentPopup.GetComponent<DG.Tweening.DOTweenAnimation>().DORewind();

            PathologicalGames.PoolManager.Pools["Popup"].Despawn(currentPopup.transform);
            
            HideDecors();
            currentPopup = null;
            currentInput = null;
        }

        public void ShowConfirmationPopup(string text, string title, string button1Text, string button2Text, UnityEngine.Events.UnityAction<int> buttonCallbackMethod)
        {
            Debug.Log("ShowConfirmationPopup");
            if (currentPopup != null)
                return;

            GoodPopupWindow popup = PreparePopup("confirmation-popup", text, buttonCallbackMethod);

            // The title is set here because PreparePopup only fills the body.
            popup.TitleText = title;

            AddButton(popup.Buttons[0], 0, button1Text);
            AddButton(popup.Buttons[1], 1, button2Text);

            ShowPopup();
            ShowDecors(new List<PopupDecors>{ PopupDecors.Overlay });
        }

        public void ShowSettingsPopup(UnityEngine.Events.UnityAction<int> buttonCallbackMethod)
        {
            if (currentPopup != null)
                return;

            GoodPopupWindow popup = PreparePopup("Settings-Popup", string.Empty, buttonCallbackMethod);

            // Both buttons keep their prefab labels.
            AddButton(popup.Buttons[0], 0, string.Empty);
            AddButton(popup.Buttons[1], 1, string.Empty);

            ShowPopup();
            ShowDecors(new List<PopupDecors>{ PopupDecors.Overlay });
        }
        #endregion

        #region Notifications
        public void ShowNotificationPopup(string prefab, string text, float seconds, string spriteName = "")
        {
            // Only one notification at a time. The slot stays filled until the exit animation has
            // finished, so calls made in between are dropped rather than queued.
            if (currentTimed != null)
                return;

            GoodPopupTimed popup = PrepareTimed(prefab);
            popup.BodyText = text;

            // A sprite name needs the prefab to carry GoodPopupNotification.
            if (spriteName != string.Empty)
            {
                GoodPopupNotification notif = popup as GoodPopupNotification;
                notif.IconSpriteName = spriteName;
            }

            ShowNotification(popup);

            // Invoke looks the method up by name and waits scaled time; for example, seconds = 2.0
            // starts the exit two seconds later at normal Time.timeScale.
            Invoke("OnHideNotification", seconds);
        }

        public void ShowNotification (GoodPopupTimed popup)
        {
            // Rewinds before playing "enter" so a reused pooled instance starts its tween from the
            // beginning.
            popup.GetComponent<DG.Tweening.DOTweenAnimation>().DORewind();
            popup.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayById("enter");
        }

        //Mystery Box REWARD delay ANIMATION
        public void MysteryBoxPlayAnim(string methodName, float timeDelay)
        {
            // Calls a GoodPopupMysteryBox method by name after timeDelay seconds, for example
            // "PlayRewardAnim"; currentPopup must be a mystery box window.
            currentPopup.GetComponent<GoodPopupMysteryBox>().Invoke(methodName, timeDelay);
        }

        public void OnHideNotification ()
        {
			currentTimed.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayById("exit");
            // HideNotification is subscribed after the exit tween starts, and it despawns the
            // notification and empties the slot once GoodPopupTimed raises OnAnimExitComplete.
            currentTimed.OnAnimExitComplete += HideNotification;
        }

        private void HideNotification ()
        {
            PathologicalGames.PoolManager.Pools["Popup"].Despawn (currentTimed.transform);

            // Unsubscribes so the pooled instance does not call this handler again on its next
            // use. currentTimed is cleared last because the two lines above still read it.
            currentTimed.OnAnimExitComplete -= HideNotification;
            currentTimed = null;
        }
        #endregion

        #region Popup Utilities
        // plays the enter animation of the popup that we have set in PreparePopup.
        public void ShowPopup ()
        {
			// Chooses by how many DOTweenAnimation components the window has. With none, the
			// window is placed at (0, 0, -1) with no tween; with one, that tween plays as is; with
			// several, the one with id "enter" plays. The started event carries currentPopup.name,
			// which the prepare methods set to the prefab string.
			var anims = currentPopup.GetComponents<DG.Tweening.DOTweenAnimation>();

            if(anims == null || anims.Length == 0)
            {
				currentPopup.transform.position = new Vector3(0.0f, 0.0f, -1.0f);
            }
            else if(anims.Length == 1)
            {
				currentPopup.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlay();
            }
            else
            {                
				currentPopup.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayById("enter");
            }

            // Popup has started.
            if (OnPopupStarted != null)
				OnPopupStarted (currentPopup.name);
        }

        public void ShowOverlay ()
        {
            NGUITools.SetActive(overlay.gameObject, true);
        }

        public void HideOverlay ()
        {
            NGUITools.SetActive(overlay.gameObject, false);
        }
        
        // despawns the popup that we have set in PreparePopup after the despawn delay.
        public void HidePopup ()
        {
            // The slot, the input and the decors are cleared at once so another window can show
            // immediately; the old instance is handed to CoHidePopup, which keeps its own
            // reference.
            if (currentPopup == null)
                return;

            StartCoroutine(CoHidePopup(currentPopup));

            HideDecors();
            currentPopup = null;
            currentInput = null;
        }

        /// <summary>
        /// The popup is let go at once, so the next one can show while this one waits out the delay.
        /// </summary>
        IEnumerator CoHidePopup (GoodPopupWindow popup)
        {
            yield return new WaitForSeconds(despawnDelay);

            // Every tween is rewound and paused before despawning, so the pooled instance starts
            // from its initial state when it is spawned again.
            var animations = popup.GetComponents<DG.Tweening.DOTweenAnimation>();
            foreach(DG.Tweening.DOTweenAnimation anim in animations)
            {
                anim.DORewind();
                anim.DOPause();   
            }

            PathologicalGames.PoolManager.Pools["Popup"].Despawn(popup.transform);
            
            yield return null;
        }
        #endregion

        #region Prepare Functions
        public GoodPopupTimed PrepareTimed (string prefabString)
        {
            // Spawn positions differ by kind: notifications at (0, 1), loading popups at (0, 0)
            // and windows at (0, 1.5).
            Transform t = PathologicalGames.PoolManager.Pools ["Popup"].Spawn (prefabString, new Vector3 (0.0f, 1.0f), Quaternion.identity);
            GoodPopupTimed popup = t.GetComponent<GoodPopupTimed>();
            currentTimed = popup;

            return popup;
        }

		public GoodPopupLoading PrepareLoading (string prefabString)
		{
			Transform t = PathologicalGames.PoolManager.Pools ["Popup"].Spawn (prefabString, new Vector3 (0.0f, 0.0f), Quaternion.identity);
			GoodPopupLoading popup = t.GetComponent<GoodPopupLoading>();
			currentLoading = popup;

			return popup;
		}

        public GoodPopupWindow PreparePopupWindow(string prefabString, string title, string body, System.Delegate callbackMethod)
        {
            Transform t = PathologicalGames.PoolManager.Pools ["Popup"].Spawn (prefabString, new Vector3 (0.0f, 1.5f), Quaternion.identity);
            t.name = prefabString;

            GoodPopupWindow popup = t.GetComponent <GoodPopupWindow>();

            // Empty strings keep the prefab's existing text.
            if (body != string.Empty)
                popup.BodyText = body;

            if (title != string.Empty)
                popup.TitleText = title;
            
            ResetCallbacks();

            // The callback is sorted by delegate type: UnityAction<int> goes to button presses and
            // UnityAction<string> to input. Any other type, or null, leaves all three callback
            // fields null.
            if (callbackMethod is UnityEngine.Events.UnityAction<int>)
            {
                buttonCallbackMethod = callbackMethod as UnityEngine.Events.UnityAction<int>;
            }
            else if (callbackMethod is UnityEngine.Events.UnityAction<string>)
            {
                inputCallbackMethod = callbackMethod as UnityEngine.Events.UnityAction<string>;
            }

            // Clears the window holders before the new popup is stored; a showing loading popup is
            // kept, so HideLoadingPopup still finds it.
            ResetHolders();

            currentPopup = popup;

            return popup;
        }

        protected void ResetCallbacks()
        {
            buttonCallbackMethod = null;
            inputCallbackMethod = null;
            toggleCallbackMethod = null;
        }

        /// <summary>
        /// Leaves currentTimed and currentLoading untouched.
        /// </summary>
        protected void ResetHolders()
        {
            currentInput = null;
            currentPopup = null;
            currentInput = null;
        }

		/// <summary>
		/// Unlike PreparePopupWindow, this sets no title and does not clear currentInput, so
		/// callers that show an input window set currentInput themselves.
		/// </summary>
		public GoodPopupWindow PreparePopup (string prefabString, string text, System.Delegate callbackMethod)
		{
			Transform t = PathologicalGames.PoolManager.Pools ["Popup"].Spawn (prefabString, new Vector3 (0.0f, 1.5f), Quaternion.identity);
			t.name = prefabString;

			GoodPopupWindow popup = t.GetComponent <GoodPopupWindow>();
            
			if(text != string.Empty)
				popup.BodyText = text;

			buttonCallbackMethod = null;
			inputCallbackMethod = null;
            toggleCallbackMethod = null;

			if(callbackMethod is UnityEngine.Events.UnityAction<int>)
			{
				buttonCallbackMethod = callbackMethod as UnityEngine.Events.UnityAction<int>;
			}
			else if (callbackMethod is UnityEngine.Events.UnityAction<string>)
			{
				inputCallbackMethod = callbackMethod as UnityEngine.Events.UnityAction<string>;
			}

			currentPopup = popup;
            
			return popup;
		}

        public void AddButton(UIButton button, int buttonIndex, string buttonText)
        {
            if(buttonText != string.Empty)
            {
                // The label is taken from the button's first child; an empty string keeps the
                // prefab's label.
                button.transform.GetChild(0).GetComponent<UILabel>().text = buttonText;
            }

            // NGUI calls ButtonPressed by name with the index stored in parameter 0.
            // EventDelegate.Set replaces any onClick handlers that a pooled button kept from an
            // earlier use.
            EventDelegate ed = new EventDelegate(this, "ButtonPressed");
            ed.parameters[0].value = buttonIndex;

            EventDelegate.Set(button.onClick, ed);
        }

        public void AddInput(UIInput input, string placeholderPrompt, string defaultInputText)
        {
            input.value = defaultInputText;
            input.defaultText = placeholderPrompt;

            // Wired to onChange, so InputSubmitted passes currentInput.Value to the input callback
            // each time the field reports a change.
            EventDelegate ed = new EventDelegate(this, "InputSubmitted");

            EventDelegate.Set(input.onChange, ed);
        }

        public void AddToggle(UIToggle toggle)
        {
            EventDelegate ed = new EventDelegate(this, "ToggleChanged");
            EventDelegate.Set(toggle.onChange, ed);
        }

        public void ToggleChanged()
        {
            if(this.toggleCallbackMethod != null)
            {
                // Reads the toggle through currentInput, which ShowVerificationPopup set to this
                // same window.
                GoodPopupVerify popup = currentInput as GoodPopupVerify;
                this.toggleCallbackMethod(popup.ToogleValue);
            }
        }

        public void InputSubmitted()
        {
            if (this.inputCallbackMethod != null)
            {
                this.inputCallbackMethod (currentInput.Value);
            }
        }

        public void ButtonPressed(int buttonIndex)
        {
            // The window is captured before the callback runs, so a callback that opens another
            // window does not get that new window hidden.
            GoodPopupWindow pressed = currentPopup;
            if (this.buttonCallbackMethod != null)
            {
                this.buttonCallbackMethod(buttonIndex);
            }

            // A callback that hid its popup itself leaves nothing more to hide.
            if (pressed != null && pressed == currentPopup && pressed.HideOnButtonPressed)
                HidePopup();
        }
        public void AddButtonMysBox(UIButton button, int buttonIndex, string buttonText)
        {
            if (buttonText != string.Empty)
            {
                button.transform.GetChild(0).GetComponent<UILabel>().text = buttonText;
            }
    
            // Routes to ButtonPressedMysteryBox, which never hides the window, so a mystery box
            // stays until the caller hides it.
            EventDelegate ed = new EventDelegate(this, "ButtonPressedMysteryBox");
            ed.parameters[0].value = buttonIndex;

            EventDelegate.Set(button.onClick, ed);
        }

        public void ButtonPressedMysteryBox(int buttonIndex)
        {
            if (this.buttonCallbackMethod != null)
            {
                this.buttonCallbackMethod(buttonIndex);
            }
        }
        #endregion
    }
}
