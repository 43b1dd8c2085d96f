// Stand-in for CRI Sofdec's CriManaPlayer: a silent movie that plays from its Start to its end over game time.
using UnityEngine;

public class CriManaPlayer : MonoBehaviour
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }

	/// <summary>The length of every movie, in seconds.</summary>
	public const float MOVIE_LENGTH = 3f;

	Status m_eStatus = Status.Stop;
	/// <summary>Seconds played.</summary>
	float m_fTime = 0f;

	public Status status { get { return m_eStatus; } }

	public Status GetStatus() { return m_eStatus; }

	void Start()
	{
		m_eStatus = Status.Prep;
		m_fTime = 0f;
	}

	void Update()
	{
		if (m_eStatus == Status.Prep)
		{
			m_eStatus = Status.Playing;
		}
		else if (m_eStatus == Status.Playing)
		{
			m_fTime += Time.deltaTime;
			if (m_fTime >= MOVIE_LENGTH) m_eStatus = Status.PlayEnd;
		}
	}
}
