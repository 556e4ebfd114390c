/*
 * Installs the project's Vuforia component factory in Awake, before Vuforia asks it to add any
 * behaviours.
 */
using UnityEngine;


public class ComponentFactoryStarterBehaviour : MonoBehaviour
{    
    #region UNITY_EDITOR
    
    void Awake()
    {
        BehaviourComponentFactory.Instance =
            new VuforiaBehaviourComponentFactory();
    }       
    #endregion // UNITY_EDITOR
}
