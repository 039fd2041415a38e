/*
 * Contracts for placed world objects and their shrine functions. IPoco combines position, string
 * storage and time simulation with lifecycle, visibility and move hooks. IPocoShrineFunction adds
 * input handling, drag-target checks and level-up hooks for the shrine it belongs to.
 */
using System;
using UnityEngine;

public interface IPoco : IPositionable, IPocoStorable, ITimeSimable
{
    Guid Id { get; }
    string HeroTileUniqueName { get; set; }
    GameObject GameObject { get; }
    float Angle { get; }
    void Start();
    void Update();
    void Show();
    void Hide();
    void OnRemove();
    void OnMove(Vector3 position);
    void OnChunkChange(TerrainChunk chunk);
    /// <summary>
    /// Success defaults to true, so a caller that omits the argument reports a successful level-up.
    /// </summary>
    void ReceiveOnLevelUpBroadcast(bool success = true);
    bool Sludged { get; }
    bool Draggable { get; }
    string Descriptor { get; }
}

public interface IPocoFunction : IPocoStorable
{
    void Update();
}

public interface IPocoShrineFunction : IInputHandler, IPocoFunction, IPocoStorable, ITimeSimable
{
    PocoShrine Shrine { get; }
    void Start();
    void OnShow();
    void OnHide();
    void OnMove();
    void OnLevelUp(bool success = true);
    string GetShrineFunctionAsString();
    string GetDebugStatusText();
    bool IsValidDragTarget(PocoFermion fermion);
    void PostInitSetup();
}

public interface IPocoStorable
{
    string ToStorageString();
}

public interface IPositionable
{
    Vector3 Position { get; }
}

public interface ITimeSimable
{
    void StartSim();
    void SimTime(float deltaTime);
    void EndSim();
}
