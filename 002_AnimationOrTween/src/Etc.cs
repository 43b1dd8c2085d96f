using UnityEngine;
using System;

public partial class UserDataStructures
{
	/// <summary>
	/// その他
	/// </summary>
	public class Etc : Base
	{
		/// <summary>
		/// The base time from SetTime. GetTime adds m_lSeconds to it.
		/// </summary>
		protected DateTime				m_dtTime;						// 標準時刻

		protected DateTime				m_dtPauseTime;					// 停止時刻
		protected long					m_lSeconds;						// システム初期化からの経過時間(停止時間も加算)
		protected double				m_dElapsedTime;					// 経過時間

		// リソース
		protected DateTime				m_dtResourceTime = new DateTime( 1970, 1, 1, 0, 0, 0, 0);			// リソース取得時間

		// 静的リソース
		protected DateTime				m_dtStaticTime = new DateTime( 1970, 1, 1, 0, 0, 0, 0);				// 静的リソース取得時間

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns>経過時間</returns>
		public long UpdateTime()
		{
			long saveSeconds = m_lSeconds;
			// Whole seconds of Time.time since SetTime. The cast drops fractions.
			m_lSeconds = (long)( Time.time - m_dElapsedTime );

			// Returns only the seconds gained since the last call. For example, 10 then 13 returns
			// 3.
			return m_lSeconds - saveSeconds;
		}

		/// <summary>
		/// 時刻セット
		/// </summary>
		public void SetTime( DateTime time )
		{
			m_dtTime = time;
			// Restarts the counter, so GetTime counts on from the new base.
			m_lSeconds = 0;
			m_dElapsedTime = Time.time;
		}

		public void OnApplicationPause(bool pauseStatus)
		{
		}

		/// <summary>
		/// 時刻取得
		/// </summary>
		public DateTime GetTime()
		{
			DateTime time = m_dtTime;
			// Includes elapsed time only up to the last UpdateTime call.
			time = time.AddSeconds( m_lSeconds );
			return time;
		}

		/// <summary>
		/// 経過秒数取得
		/// </summary>
		public long GetSeconds()
		{
			return m_lSeconds;
		}

		/// <summary>
		/// リソース時刻セット
		/// </summary>
		public void SetResourceTime( DateTime time )
		{
			m_dtResourceTime = time;
		}

		/// <summary>
		/// 静的リソース時刻セット
		/// </summary>
		public void SetStaticTime( DateTime time )
		{
			m_dtStaticTime = time;
		}

		/// <summary>
		/// リソース時刻取得
		/// </summary>
		public DateTime GetResourceTime()
		{
			return m_dtResourceTime;
		}

		/// <summary>
		/// 静的リソース時刻取得
		/// </summary>
		public DateTime GetStaticTime()
		{
			return m_dtStaticTime;
		}
	}
}
