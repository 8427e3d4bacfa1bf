/*
 * Game-context component that stores one ClayNeighborsModel reference on an entity.
 */
using Entitas;
using Match2.System;

[Game]
public class ClayNeighborsModelComponent : IComponent {
    public ClayNeighborsModel value;
}
