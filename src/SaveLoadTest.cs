/*
 * Creates a fresh GameState and calls Load on it when the scene starts.
 */
using UnityEngine;

public class SaveLoadTest : MonoBehaviour
{

    void Start()
    {
        GameState gs = new GameState();
        gs.Load();
    }

    void Update()
    {

    }
}
