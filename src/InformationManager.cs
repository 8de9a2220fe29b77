/*
 * Stores the most recently awakened instance in a static field that Instance returns. The
 * GameObject must also have an AudioSource.
 */
using UnityEngine;

[RequireComponent( typeof( AudioSource ) )]
public class InformationManager : MonoBehaviour
{
	// static
	#region Static

	private static InformationManager m_instance;

	public static InformationManager Instance
	{
		get
		{
			return m_instance;
		}
	}

	// Awake
	protected void Awake()
	{
		m_instance = this;
	}

	#endregion

	private const string OpenTrigger = "Open";
	private const string CloseTrigger = "Close";
}
