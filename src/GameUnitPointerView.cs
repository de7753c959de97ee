/*
 * Draws pointer arrows at chosen cells and coloured highlights over chosen units, then has the
 * base class render them into a cached board texture. A pointer request replaces both lists,
 * rebuilds all child objects and re-renders. Game ready and redraw requests reach RedrawBoard
 * through the base class. The texture-ready event it raises is generic over this view's type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Events = Renrevel.Events;

namespace Renrevel
{
	public class GameUnitPointerView : IBoardTextureView
	{
        [SerializeField] private RectTransform pointerPrefab;
        [SerializeField] private Transform pointerParent;

        [Space]
        [SerializeField] private RectTransform unitHighlightPrefab;
        [SerializeField] private RectTransform unitHighlightFilledCenterPrefab;
        [SerializeField] private Transform unitHighlightParent;

        /// <summary>
        /// Both lists are replaced by reference from each request; a null list means nothing of
        /// that kind is drawn.
        /// </summary>
        private List<CellToPointAt> _cellsToPointAt = new List<CellToPointAt>();
        private List<UnitToHighlight> _unitsToHighlight = new List<UnitToHighlight>();

        protected override void OnEnable()
        {
            base.OnEnable();
            EventManager.Subscribe<Events.RequestPointerAtCellEvent>(OnPointerAtCellRequested);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            EventManager.Unsubscribe<Events.RequestPointerAtCellEvent>(OnPointerAtCellRequested);
        }

        private void OnPointerAtCellRequested(Events.RequestPointerAtCellEvent evt)
        {
            _cellsToPointAt = evt.CellsToPointAt;
            _unitsToHighlight = evt.UnitsToHighlight;

            RedrawBoard();
            UpdateCacheView();
        }

        protected override void RedrawBoard()
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink during
            // these loops and indexing forward reaches every old child.
            for (int i = 0; i < unitHighlightParent.childCount; i++)
            {
                Destroy(unitHighlightParent.GetChild(i).gameObject);
            }

            for (int i = 0; i < pointerParent.childCount; i++)
            {
                Destroy(pointerParent.GetChild(i).gameObject);
            }

            if (_unitsToHighlight != null)
            {
                for (int i = 0; i < _unitsToHighlight.Count; i++)
                {
                    // FillCenter chooses between the two highlight prefabs; the tint and optional
                    // text are applied to whichever is made.
                    RectTransform prefab = _unitsToHighlight[i].FillCenter ? unitHighlightFilledCenterPrefab : unitHighlightPrefab;

                    RectTransform r = Instantiate(prefab, unitHighlightParent.transform, false);
                    // Each highlight is centred on the unit's cell at index 4, the fifth cell,
                    // which is the middle one of a nine-cell unit.
                    r.anchoredPosition = CalculatePositionForCell(_unitsToHighlight[i].Unit.Cells[4].CellID);
                    r.GetComponent<Image>().color = _unitsToHighlight[i].Color;

                    // Sizes are in the 1560-pixel board space: a row spans 1560 by 173 (about
                    // 1560/9), a column the same turned, and any other unit a 519 square, three
                    // cells of 173.
                    if (_unitsToHighlight[i].Unit is Row)
                    {
                        r.sizeDelta = new Vector2(1560f, 173f);
                    }
                    else if (_unitsToHighlight[i].Unit is Column)
                    {
                        r.sizeDelta = new Vector2(173f, 1560f);
                    }
                    else
                    {
                        r.sizeDelta = new Vector2(519f, 519f);
                    }

                    // The prefab's child Text keeps its own content when the highlight has no
                    // text.
                    if (_unitsToHighlight[i].Text != null)
                    {
                        r.GetComponentInChildren<Text>().text = _unitsToHighlight[i].Text;
                    }
                }
            }

            if (_cellsToPointAt != null)
            {
                for (int i = 0; i < _cellsToPointAt.Count; i++)
                {
                    RectTransform r = Instantiate(pointerPrefab, pointerParent.transform, false);
                    r.anchoredPosition = CalculatePositionForCell(_cellsToPointAt[i].CellID);
                    // A negative x scale mirrors the pointer for left-right orientation; other
                    // orientations keep the prefab's facing.
                    if (_cellsToPointAt[i].PointerOrientation == PointerOrientation.LeftRight)
                    {
                        r.localScale = new Vector3(-1f, 1f, 1f);
                    }
                }
            }
        }

        protected override void EmitTextureReadyEvent()
        {
            EventManager.Invoke(new Events.GameBoardTextureReadyEvent<GameUnitPointerView> { Texture = _cachedView });
        }

        /// <summary>
        /// Rebuilds the child objects only; unlike the base handler, it neither checks readiness
        /// nor renders to the cached texture.
        /// </summary>
        protected override void OnDeviceOrientationChanged(Events.DeviceOrientationChangeEvent evt)
        {
            RedrawBoard();
        }

        protected override void OnUIElementClicked(int elementID, int elementValue){ }
    }
}
