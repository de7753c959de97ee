/*
 * One tutorial step: text, where it shows, what opening it does and when it may proceed.
 */
using System;
using Renrevel.Locale;
using UnityEngine;

namespace Renrevel.Tutorials
{
    [Serializable]
    public class TutorialStep
    {
        public LocalizationKey TextKey;
        public Vector2 TextPosition;
        public Action<TutorialView> OpenAction;
        public Func<TutorialView, bool> ProceedConditionsSatisfied;
    }
}
