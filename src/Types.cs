using System;
using UnityEngine;

namespace SuspiriaProfundis
{
    [Serializable]
    public enum ActionType
    {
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
}
