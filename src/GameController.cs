using UnityEngine;

/// <summary>
/// Lazy singleton shared by the scene scripts; Player and PlayerScript stay null until something
/// assigns them.
/// </summary>
public class GameController
{
    private static GameController instance;
    private GameObject _Player;
    private Player _PlayerScript;

    public static GameController GetInstance()
    {
        if (instance == null)
        {
            instance = new GameController();
        }

        return instance;
    }

    public GameObject Player
    {
        get
        {
            return _Player;
        }

        set
        {
            _Player = value;
        }
    }

    public Player PlayerScript
    {
        get
        {
            return _PlayerScript;
        }

        set
        {
            _PlayerScript = value;
        }
    }
}
