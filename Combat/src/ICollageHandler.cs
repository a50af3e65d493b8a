/*
 * Contract for handling a Transform, declared with a single Handle method.
 */
using UnityEngine;

public interface ICollageHandler
{
    void Handle(Transform t);
}
