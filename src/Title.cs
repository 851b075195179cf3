/*
 * Keeps this object alive when other scenes load.
 */
using UnityEngine;

public class Title : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
