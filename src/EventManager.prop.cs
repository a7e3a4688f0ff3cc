/*
 * Declares the shared state of EventManager: a static instance handle, the serialized list of
 * event flows, the 28 on-screen NPC sprite holders, and the index of the active event. The outfit
 * and location code reads and rewrites all of these.
 */
using UnityEngine;

using NGameConstants;

public partial class EventManager : MonoBehaviour {
	/// <summary>
	/// Static handle other code uses to reach an EventManager; it is null until something assigns
	/// it.
	/// </summary>
	public static EventManager Instance;
	
	/// <summary>
	/// Event flows whose scenes the outfit and location methods rewrite in place, indexed by
	/// aEventIndex or by mEventIndexActive.
	/// </summary>
	[SerializeField]
	public EventManager.CEventFlow[] Events;
	
    /// <summary>
    /// Hidden from the Inspector but still serialized as public fields. There is one holder for
    /// each of the 28 scene illustration slots, matched by name, and the reset methods touch every
    /// holder.
    /// </summary>
    [HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Solo_1;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Duo_1;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Duo_2;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Trio_1;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Trio_2;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Trio_3;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Quartet_1;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Quartet_2;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Quartet_3;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Quartet_4;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team1to2_T1_1;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team1to2_T2_1;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team1to2_T2_2;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team2to1_T1_1;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team2to1_T1_2;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team2to1_T2_1;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team2to2_T1_1;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team2to2_T1_2;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team2to2_T2_1;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team2to2_T2_2;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team1to3_T1_1;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team1to3_T2_1;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team1to3_T2_2;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team1to3_T2_3;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team3to1_T1_1;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team3to1_T1_2;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team3to1_T1_3;
	[HideInInspector]
	public EventManager.CNPCSprite UISprite_NPC_Team3to1_T2_1;
	
    /// <summary>
    /// Index into Events of the active event, 0 until set. SetCurrentLocationForCurrentEvent uses
    /// it without a bounds check.
    /// </summary>
    private int mEventIndexActive;
}
