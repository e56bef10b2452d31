/*
 * Serializable data shapes for scripted interactions, plus enums for camera mode and soundtrack.
 * Each InteractAction is either a dialogue line or a set of choices. Each Choice carries its text
 * and the index of the action that follows it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SuspiriaProfundis
{
    [Serializable]
    public enum ActionType
    {
        /// <summary>
        /// End is pinned to 3, which leaves the value 2 unnamed.
        /// </summary>
        Dialogue, Choice, End = 3
    }

    public enum CameraMode
    {
        Follow, Sit
    }

    public enum Soundtrack
    {
        withering,
        hotel,
        bathroom,
        openRoad,
        daorNepo,
        sleep,
        outside,
        entryway,
        ufo,
        backHome, 
        bathroomBlues
    }

    [Serializable]
    public class Character
    {
        public string screenName;
        public Sprite portrait;
    }

    [Serializable]
    public class DialogueAction
    {
        public string text;
    }

    [Serializable]
    public class Choice
    {
        public string text;
        public int nextAction;
    }

    [Serializable]
    public class ChoiceAction
    {
        public List<Choice> choices = new List<Choice>();
    }

    [Serializable]
    public class InteractAction
    {
        public ActionType type;
        public DialogueAction dialogue;
        public ChoiceAction choice;
    }
}
