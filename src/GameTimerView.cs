/*
 * Shows the running game clock and, once one is known, the best time, in whichever of two layouts
 * matches the device orientation. The event handlers only set state. Game ready starts the clock
 * from the event's time, pause and continue toggle a flag, and finish stops the clock. Best-time
 * and orientation events store a value or choose a layout. Update adds frame time while the game
 * is ready, unpaused and unfinished, then writes the fields every frame, and nothing is drawn
 * until an orientation event has picked a layout.
 */
namespace Renrevel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using Events;

    public class GameTimerView : IView
    {
        /// <summary>
        /// Text and anchor references for one layout; one instance per orientation is assigned in
        /// the Inspector.
        /// </summary>
        [Serializable]
        public class DataFields
        {
            public Text currTime;
            public GameObject bestTimeAnchor;
            public Text bestTime;
        }

        [SerializeField] protected DataFields landscapeFields;
        [SerializeField] protected DataFields portraitFields;

        protected DataFields _dataFields;

        protected float _timePassed;
        /// <summary>
        /// -1 marks that no best time has arrived; UpdateDataFields treats any value at or below
        /// zero as none and hides the anchor.
        /// </summary>
        protected float _bestTime = -1f;

        protected bool _gameIsReady;
        protected bool _gameIsPaused;
        protected bool _gameIsFinished;

        private void OnEnable()
        {
            EventManager.Subscribe<GameReadyEvent>(OnGameReady);
            EventManager.Subscribe<RequestPauseGameEvent>(OnGamePaused);
            EventManager.Subscribe<GameFinishedEvent>(OnGameFinished);
            EventManager.Subscribe<RequestContinueGameEvent>(OnGameContinue);
            EventManager.Subscribe<GameBestTimeRetrievedEvent>(OnBestTimeRetrieved);
            EventManager.Subscribe<DeviceOrientationChangeEvent>(OnDeviceOrientationChanged);
        }

        private void OnDisable()
        {
            EventManager.Unsubscribe<GameReadyEvent>(OnGameReady);
            EventManager.Unsubscribe<RequestPauseGameEvent>(OnGamePaused);
            EventManager.Unsubscribe<GameFinishedEvent>(OnGameFinished);
            EventManager.Unsubscribe<RequestContinueGameEvent>(OnGameContinue);
            EventManager.Unsubscribe<GameBestTimeRetrievedEvent>(OnBestTimeRetrieved);
            EventManager.Unsubscribe<DeviceOrientationChangeEvent>(OnDeviceOrientationChanged);
        }

        protected virtual void Update()
        {
            // All three conditions must hold, so a pause or finish freezes the count while the
            // fields keep refreshing each frame.
            if (_gameIsReady && !_gameIsPaused && !_gameIsFinished)
            {
                _timePassed += Time.deltaTime;
            }

            UpdateDataFields();
        }

        protected virtual void UpdateDataFields()
        {
            if (_dataFields == null)
            {
                return;
            }

            // Guarding on a positive time leaves the text as it was until the clock has moved, for
            // example at 0 right after a fresh start.
            if (_timePassed > 0f)
            {
                _dataFields.currTime.text = TimeFormatter.FormatTime(_timePassed);
            }

            // Layouts without a best-time anchor stop here and show only the current time.
            if (_dataFields.bestTimeAnchor == null)
            {
                return;
            }
            // Zero also counts as no best time, so a stored best of exactly 0 keeps the anchor
            // hidden.
            if (_bestTime > 0f)
            {
                _dataFields.bestTimeAnchor.SetActive(true);
                _dataFields.bestTime.text = TimeFormatter.FormatTime(_bestTime);
            }
            else
            {
                _dataFields.bestTimeAnchor.SetActive(false);
            }
        }

        private void OnDeviceOrientationChanged(DeviceOrientationChangeEvent evt)
        {
            _dataFields = evt.IsPortrait ? portraitFields : landscapeFields;
        }

        private void OnBestTimeRetrieved(GameBestTimeRetrievedEvent evt)
        {
            _bestTime = evt.GameBestTime;
        }

        private void OnGameReady(GameReadyEvent evt)
        {
            _gameIsReady = true;
            // Starting from the event's time instead of zero lets a resumed game keep counting
            // from the value it carries.
            _timePassed = evt.GameTime;
        }

        private void OnGamePaused(RequestPauseGameEvent evt)
        {
            _gameIsPaused = true;
        }

        private void OnGameFinished(GameFinishedEvent evt)
        {
            _gameIsFinished = true;
        }

        private void OnGameContinue(RequestContinueGameEvent evt)
        {
            _gameIsPaused = false;
        }

        protected override IEnumerator OpenView(Action callback)
        {
            yield return null;
        }

        protected override IEnumerator CloseView(Action callback)
        {
            yield return null;
        }

        protected override void OnUIElementClicked(int elementID, int elementValue){ }
    }
}
