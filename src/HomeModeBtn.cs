/*
 * Inspector-set bundle for one home-screen game button: its score panel, lock icon, score label,
 * overlay image, and the game type and mode it stands for. The fields are exposed read-only.
 * Because they hold object references, a copy of the struct still controls the same scene objects.
 */
using UnityEngine;
using System;

[Serializable]
public struct HomeModeBtn
{
    [SerializeField] private GameObject scoreUI;
    [SerializeField] private GameObject lockImage;
    [SerializeField] private GameObject scoreText;
    [SerializeField] private GameObject layerImg;
    [SerializeField] private ApplicationModel.GameType gameType;
    [SerializeField] private ApplicationModel.Gamemode gamemode;

    public GameObject ScoreUI
    {
        get
        {
            return scoreUI;
        }
    }

    public GameObject LockImage
    {
        get
        {
            return lockImage;
        }
    }

    public GameObject LayerImg
    {
        get
        {
            return layerImg;
        }
    }

    public GameObject ScoreText
    {
        get
        {
            return scoreText;
        }
    }

    public ApplicationModel.GameType GameType
    {
        get
        {
            return gameType;
        }
    }
    public ApplicationModel.Gamemode Gamemode
    {
        get
        {
            return gamemode;
        }
    }
}
