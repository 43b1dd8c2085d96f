/*
 * Drives the map camera, taken from GlobalInterface in Awake, through two effects applied in
 * LateRun. Switch starts a timed move toward a target object. ShakeCamera jitters the camera
 * around the position it had when the shake began. Each frame the move is applied first and the
 * shake second, so while a shake runs, its jitter replaces the moved position; when the shake
 * ends, the camera is put back at the shake's starting position. A new shake is ignored while one
 * is running, and a new Switch restarts the move from the current position.
 */
using UnityEngine;

public class SelectStageCameraManager : BaseMonoBehaviour
{
	/// <summary>
	/// Set in Awake; every other member assumes it is non-null.
	/// </summary>
	private GameObject m_CameraMap = null;

	/// <summary>
	/// Interpolation state for one move: the rate runs from 0 to 1 at speed units per second.
	/// </summary>
	protected class MoveInfo
	{
		public Vector3 m_vStart;
		public Vector3 m_vEnd;
		public Quaternion m_qStart;
		public Quaternion m_qEnd;
		public float m_fRate;
		public float m_fSpeed;

		public bool m_bMove;

		public MoveInfo()
		{

		}

		public void Start( Vector3 vStart, Vector3 vEnd, Quaternion qStart, Quaternion qEnd, float fSpeed )
		{
			m_vStart = vStart;
			m_vEnd = vEnd;
			m_qStart = qStart;
			m_qEnd = qEnd;
			// A speed of 0 or less starts the rate at 1, so the next LateRun jumps straight to the
			// end values and stops.
			m_fRate = fSpeed > 0.0f ? 0.0f : 1.0f;
			m_fSpeed = fSpeed;

			m_bMove = true;
		}
	}

	/// <summary>
	/// Defaults for ShakeCamera: a jitter radius of 0.3 units for 1 second.
	/// </summary>
	public const float SHAKE_DEFAULT_INTENCITY = 0.3f;
	public const float SHAKE_DEFAULT_DECAY = 0.002f;
	public const float SHAKE_DEFAULT_TIME = 1.0f;

	/// <summary>
	/// Base pose and remaining time of the current shake. The shake runs while m_fShakeTime is
	/// above zero.
	/// </summary>
	protected class ShakeInfo
	{
		public Vector3 m_vPosition;
		public Quaternion m_qRotation;
		public float m_fShakeIntensity;
		public float m_fShakeDecay;
		public float m_fShakeTime;

		public ShakeInfo()
		{

		}

		public void Start( Vector3 vPos, Quaternion qRotation, float fShakeIntensity, float fTime )
		{
			m_vPosition = vPos;
			m_qRotation = qRotation;
			m_fShakeIntensity = fShakeIntensity;
			m_fShakeTime = fTime;
		}

		/// <summary>
		/// Zero intensity leaves the timer running, so the camera is held at the base position
		/// until the time ends.
		/// </summary>
		public void Reset()
		{
			m_fShakeIntensity = 0.0f;
		}
	}

	private MoveInfo m_Move = new MoveInfo();
	private ShakeInfo m_Shake = new ShakeInfo();

	public bool IsMove()
	{
		return m_Move.m_bMove;
	}

	//----------------------------------------------------------------------------
	/*!
	@brief	初期化
	*/
	//----------------------------------------------------------------------------
	void Awake()
	{
		// Cached once, so the camera object must exist before this component wakes.
		m_CameraMap = GlobalInterface.CameraMap;
	}

	//----------------------------------------------------------------------------
	/*!
	@brief	実行
	*/
	//----------------------------------------------------------------------------
	protected override void Run()
	{

	}
	protected override void LateRun()
	{
		if( m_Move.m_bMove )
		{
			// For example, a speed of 4 adds 4 × deltaTime per frame, so the rate reaches 1 after
			// 0.25 seconds. It is then clamped to 1 and the move ends on that frame.
			m_Move.m_fRate += m_Move.m_fSpeed * Time.deltaTime;
			if( m_Move.m_fRate >= 1.0f ) {
				m_Move.m_fRate = 1.0f;
				m_Move.m_bMove = false;
			}
			// Position and rotation both use Slerp at the same rate. A move started by Switch uses
			// identity for both rotations, so it also sets the local rotation to identity.
			m_CameraMap.transform.localPosition = Vector3.Slerp( m_Move.m_vStart, m_Move.m_vEnd, m_Move.m_fRate );

			m_CameraMap.transform.localRotation = Quaternion.Slerp( m_Move.m_qStart, m_Move.m_qEnd, m_Move.m_fRate );
		}

		if( m_Shake.m_fShakeTime > 0.0f )
		{
			// Each frame picks a new random offset inside a sphere of radius intensity around the
			// saved base position.
			m_CameraMap.transform.localPosition = m_Shake.m_vPosition + Random.insideUnitSphere * m_Shake.m_fShakeIntensity;

			m_Shake.m_fShakeTime -= Time.deltaTime;

			// On the last shake frame, the camera is put exactly back at the base position with no
			// offset.
			if( m_Shake.m_fShakeTime <= 0.0f ) {
				m_CameraMap.transform.localPosition = m_Shake.m_vPosition;
			}
		}
	}

	//----------------------------------------------------------------------------
	/*!
	@brief	カメラをGameObjectの位置に向かせる
	@param	target	向き
	@param	fSpeed	移動速度 0.0f = 0秒で移動 4.0f = 0.25秒で移動
	*/
	//----------------------------------------------------------------------------
	public void Switch( GameObject target, float fSpeed = 4.0f )
	{
		// A null target is ignored and any move in progress continues.
		if( target == null ) {
			return;
		}

		Vector3 vPos = Utility.GetWorldPosition( target );
		// Only the target's world x and y are used; the camera keeps its current local z.
		vPos.Set( vPos.x, vPos.y, m_CameraMap.transform.localPosition.z );

		// The move starts from the camera's current local position, so calling again during a move
		// continues smoothly from wherever the camera is.
		m_Move.Start( m_CameraMap.transform.localPosition, vPos, Quaternion.identity, Quaternion.identity, fSpeed );
	}

	//-------------------------------------------------------------------------------
	/*!
	@brief	カメラを揺らす
	@param	fIntensity	振幅
	@param	fTime		時間
	*/
	//-------------------------------------------------------------------------------
	public void ShakeCamera( float fIntensity = SHAKE_DEFAULT_INTENCITY, float fTime = SHAKE_DEFAULT_TIME )
	{
		// Calls made while a shake is still running are dropped, not queued.
		if( m_Shake.m_fShakeTime > 0.0f ) {
			return;
		}

		// The current local position becomes the base, so a shake started during a move is centred
		// on where the camera was at that moment.
		m_Shake.Start( m_CameraMap.transform.localPosition, m_CameraMap.transform.localRotation, fIntensity, fTime );
	}

	//----------------------------------------------------------------------------
	/*!
	@brief	終了化
	*/
	//----------------------------------------------------------------------------
	public void UnInitialize()
	{

	}
}
