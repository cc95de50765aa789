/*
 * Receives notifications identified by an Int32 observer code.
 */
using System;

public interface IGameListener
{
    void OnMessage(Int32 observer);
}
