/*
 * Base for board layers drawn off-screen into a 1560-pixel square render texture. On game ready it
 * replaces the texture, asks the subclass to rebuild its objects, renders them and announces the
 * texture. Once the game is ready, redraw requests and orientation changes repeat the rebuild and
 * render. Subclasses build their content in RedrawBoard and raise their own ready event.
 */
using UnityEngine;
using Events = Renrevel.Events;

namespace Renrevel
{
	public abstract class IBoardTextureView : IView
	{
        [SerializeField] protected RectTransform boardRect;

        protected RenderTexture _cachedView;

        protected bool _gameIsReady;

        protected virtual void OnEnable()
        {
            EventManager.Subscribe<Events.GameReadyEvent>(OnGameReady);
            EventManager.Subscribe<Events.RequestRedrawBoardEvent>(OnRedrawRequested);
            EventManager.Subscribe<Events.DeviceOrientationChangeEvent>(OnDeviceOrientationChanged);
        }

        protected virtual void OnDisable()
        {
            EventManager.Unsubscribe<Events.GameReadyEvent>(OnGameReady);
            EventManager.Unsubscribe<Events.RequestRedrawBoardEvent>(OnRedrawRequested);
            EventManager.Unsubscribe<Events.DeviceOrientationChangeEvent>(OnDeviceOrientationChanged);
        }

        protected virtual void OnGameReady(Events.GameReadyEvent evt)
        {
            _gameIsReady = true;

            // Destroying the previous texture before making a new one keeps repeated game-ready
            // events from leaving old textures behind.
            if (_cachedView != null) Destroy(_cachedView);
            _cachedView = new RenderTexture(1560, 1560, 24, RenderTextureFormat.ARGB32);
            // The final settings are no depth buffer and no mipmaps.
            _cachedView.depth = 0;
            _cachedView.useMipMap = false;
            _cachedView.autoGenerateMips = false;

            RedrawBoard();
            UpdateCacheView();

            EmitTextureReadyEvent();
        }

        protected virtual void OnRedrawRequested(Events.RequestRedrawBoardEvent evt)
        {
            // Before game ready there is no texture to render into, so requests are ignored.
            if (_gameIsReady)
            {
                RedrawBoard();
                UpdateCacheView();
            }
        }

        protected virtual void OnDeviceOrientationChanged(Events.DeviceOrientationChangeEvent evt)
        {
            if (_gameIsReady)
            {
                RedrawBoard();
                UpdateCacheView();
            }
        }

        protected virtual void UpdateCacheView()
        {
            // The camera and board are switched on just for this manual render and off again
            // afterwards, so the board appears in the texture but not on screen.
            UICamera.enabled = true;

            boardRect.gameObject.SetActive(true);

            UICamera.targetTexture = _cachedView;
            RenderTexture.active = _cachedView;
            UICamera.Render();

            //Clean up, reset to default.
            RenderTexture.active = null;
            UICamera.targetTexture = null;
            UICamera.enabled = false;

            boardRect.gameObject.SetActive(false);
        }

        protected virtual Vector2 CalculatePositionForCell(int cellID)
        {
            // Cell positions use the same 1560 size as the texture so they line up with it.
            return Grid.Cells[cellID].CalculatePositionForCell(true, 1560);
        }

        protected abstract void RedrawBoard();
        protected abstract void EmitTextureReadyEvent();
	}
}
