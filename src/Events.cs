/*
 * Declares plain message classes passed between game systems. They cover launch and deeplink data,
 * orientation changes, cell and board updates, UI clicks and game lifecycle results, plus requests
 * asking another part of the game to act. Most carry only public fields. Several carry no fields
 * at all, so the type itself is the whole message. Delegate fields let whoever handles a message
 * call back into its sender.
 */
using Renrevel.Locale;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Renrevel
{
    namespace Events
    {
        // LAUNCH EVENTS
        public class DeeplinkReceivedEvent
        {
            /// <summary>
            /// The validity flag travels with the puzzle and solution strings, so a receiver can
            /// check it before using them.
            /// </summary>
            public bool DeeplinkIsValid;
            public string Puzzle;
            public string Solution;
        }

        // HOME SCREEN EVENTS
        public class DeviceOrientationChangeEvent
        {
            /// <summary>
            /// Portrait and landscape are two separate flags rather than one value, so a receiver
            /// should read the one it needs.
            /// </summary>
            public bool IsPortrait;
            public bool IsLandscape;
            public bool IsInitialOrientation;
        }

        // CELL EVENTS
        public class CellValueChangedEvent
        {
            /// <summary>
            /// Carries the Cell object itself rather than an index, together with the
            /// IsInvokedByUser flag.
            /// </summary>
            public Cell Cell;
            public bool IsInvokedByUser;
        }

        public class CellUserCandidateChangedEvent
        {
            public Cell Cell;
            public bool IsInvokedByUser;
        }

        public class BoardUnitConflictEvent
        {
            /// <summary>
            /// ID and ConflictID are plain ints; nothing here ties them to a row, column or box.
            /// </summary>
            public int ID;
            public int ConflictID;
        }

        // SOCIAL SERVICE SIGNED IN EVENT
        public class SocialSignedInEvent
        {
            public bool Success;
        }

        /// <summary>
        /// Empty type: the message says only that settings changed, so any current values must be
        /// read elsewhere.
        /// </summary>
        public class SettingsChangedEvent
        {

        }

        public class HelpUnitsUsedEvent
        {

        }

        // UI SYSTEM EVENTS
        public class UIButtonClicked
        {
            public int ButtonValue;
        }
        public class ColorPaletteClickedEvent
        {
            public int ButtonValue;
        }
        public class BoardUnitClickedEvent
        {
            public int UnitID;
            /// <summary>
            /// IsLongClick lets one click message cover both short and long presses on a unit.
            /// </summary>
            public bool IsLongClick;
        }
        public class UILanguageChangedEvent
        {
            public Language Language;
        }
        public class AdClosedEvent
        {
            /// <summary>
            /// Result uses the Unity Advertisements ShowResult enum, so a receiver can branch on
            /// how the ad ended.
            /// </summary>
            public ShowResult Result;
        }

        /// <summary>
        /// No fields: the type argument T names the view, and each closed generic type is a
        /// distinct message type.
        /// </summary>
        public class ViewOpenedEvent<T> where T : IView
        {

        }

        public class ViewClosedEvent<T> where T : IView
        {

        }

        // GAME EVENTS
        public class GameFinishedEvent
        {
            public float GameTime;
            public bool IsNewRecord;
        }

        public class GameReadyEvent
        {
            public float GameTime;
            public string PuzzleString;
            public string SolutionString;
        }

        public class GameBestTimeRetrievedEvent
        {
            public float GameBestTime;
        }

        /// <summary>
        /// Generic over the board texture view, so each view type gets its own message carrying the
        /// RenderTexture.
        /// </summary>
        public class GameBoardTextureReadyEvent<T> where T : IBoardTextureView
        {
            public RenderTexture Texture;
        }

        // INVOCATION
        public class RequestSocialServiceSelection
        {
            /// <summary>
            /// A parameterless Action supplied by the sender for the receiver to invoke.
            /// </summary>
            public System.Action Callback;
        }

        // INVOCATION
        public class RequestTutorialPuzzleSetupEvent
        {
            /// <summary>
            /// Four strings set up a tutorial board: the puzzle, the solution, and the user's
            /// entered values and candidates.
            /// </summary>
            public string Puzzle;
            public string Solution;
            public string UserInput;
            public string UserCandidateInput;
        }

        // INVOCATION
        public class RequestUILanguageChange
        {
            public Language Language;
        }

        // INVOCATION
        public class RequestRedrawBoardEvent
        {

        }

        // INVOCATION
        public class RequestQuitGameEvent
        {

        }

        // INVOCATION
        public class RequestLeaveGameEvent
        {

        }

        // INVOCATION
        public class RequestRestartGameEvent
        {

        }

        // INVOCATION
        public class RequestContinueGameEvent
        {

        }

        // INVOCATION
        public class RequestPauseGameEvent
        {
            /// <summary>
            /// Defaults to true, so a plain new instance asks for the pause UI; a sender must set
            /// false to pause without it.
            /// </summary>
            public bool RequireGamePauseUI = true;
        }

        // INVOCATION
        public class RequestMistakeRevealEvent {}

        // INVOCATION
        public class RequestStartNextLevelEvent
        {

        }

        // INVOCATION
        public class RequestUndoLastCommandEvent
        {

        }

        // INVOCATION
        public class RequestRedoLastCommandEvent
        {

        }

        // LATEST USER ACTION HIGHLIGHT
        public class RequestUserLastActionHighlightEvent
        {
            public int CellID;
            public string ParticipantID;
        }

        // REQUEST TO POINT 
        public class RequestPointerAtCellEvent
        {
            public List<CellToPointAt> CellsToPointAt;
            public List<UnitToHighlight> UnitsToHighlight;
        }

        // REQUEST MASK TO HIHLIGHT PUZZLE REGION
        public class RequestHighlightRegion
        {
            public Vector2 HighlightPosition;
            public Vector2 HighlightOffset;
            public Vector2 HighlightSize;
            /// <summary>
            /// The angle defaults to 90, while the vectors default to zero and the flags to false,
            /// so an unset position or size stays zero.
            /// </summary>
            public int HighlightAngle = 90;
            public bool HighlightIsCircular;
            public bool HidePointer;
        }

        public class RequestCandidateRevealEvent
        {

        }

        public class RequestPopupWindowCloseEvent
        {

        }

        public class RequestPopupWindowEvent
        {
            public string Message;
            public string ButtonAText;
            public string ButtonBText;
            public System.Action CallbackA;
            public System.Action CallbackB;
            /// <summary>
            /// Each button label pairs with its own callback, A with CallbackA and B with
            /// CallbackB; ImageType selects the popup image.
            /// </summary>
            public PopupImageType ImageType;
        }

        // INVOCATION
        public class RequestSoundFx
        {
            public string SoundName;
            /// <summary>
            /// The callback receives a Sound object, so the sender gets a reference to the effect
            /// it requested.
            /// </summary>
            public System.Action<Sound> Callback;
        }

        // INVOCATION
        public class RequestMessageEvent
        {
            public string Message;
        }

        // COMMUNICATION VIA COMMAND PATTERN
        public class RequestExecuteCommandEvent
        {
            /// <summary>
            /// Carries a whole Command object rather than its separate parameters.
            /// </summary>
            public Command Command;
        }

        // TUTORIAL - TEACH HIGHLIGHTING OF UNITS
        public class RequestHighlightBoardUnitEvent
        {
            /// <summary>
            /// Two Vector2 points and a Color describe the highlight to draw.
            /// </summary>
            public Vector2 From;
            public Vector2 To;
            public Color Color;
        }
    }

}
