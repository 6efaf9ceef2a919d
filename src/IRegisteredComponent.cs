using System;

/// <summary>
/// Implement this interface to be thrown around to registry components. 
/// </summary>
public interface IRegisteredComponent {
    /// <summary>
    /// Return the most general class in your inheritance hierarchy that you want to be coalesced into the same registry.
    /// </summary>
    Type GetRegisteredComponentBaseClassType();
}
