/*
 * Concrete IActivator with nothing added, so the abstract base can be placed as a component.
 */
using UnityEngine;

public class ActivatorWrapper : IActivator
{
    
}
