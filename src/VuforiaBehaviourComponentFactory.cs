/*
 * Builds Vuforia tracking behaviours on request. Each method adds the project's concrete subclass
 * to the given game object and returns it typed as its abstract base. Once
 * ComponentFactoryStarterBehaviour stores an instance in BehaviourComponentFactory.Instance,
 * behaviours requested through that factory are the concrete classes declared in the other files.
 */
using UnityEngine;

/// <summary>
/// This is an example of a custom component factory for Vuforia behaviours.
/// </summary>
public class VuforiaBehaviourComponentFactory : IBehaviourComponentFactory
{
    #region PUBLIC_BEHAVIOUR_METHODS

    /// <summary>
    /// Every Add method works the same way: AddComponent creates the component on the object, and
    /// the return type widens it to the abstract base that the interface expects.
    /// </summary>
    public MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<MaskOutBehaviour>();
    }

    public VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<VirtualButtonBehaviour>();
    }

    public TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<TurnOffBehaviour>();
    }

    public ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<ImageTargetBehaviour>();
    }

    public MarkerAbstractBehaviour AddMarkerBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<MarkerBehaviour>();
    }

    public MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<MultiTargetBehaviour>();
    }

    public CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<CylinderTargetBehaviour>();
    }

    public WordAbstractBehaviour AddWordBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<WordBehaviour>();
    }    

    #endregion // PUBLIC_BEHAVIOUR_METHODS
}
