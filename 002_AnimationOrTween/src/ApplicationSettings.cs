/*
 * Exposes the singleton's serialized resource settings through a static Resource property. Awake
 * forces m_LoadResources to false after base setup, which overrides the inspector value.
 */
using UnityEngine;

[System.Serializable]
public class ResourceSettings
{
    public bool m_LoadResources = true;
}

public class ApplicationSettings : SingletonMonoBehaviour<ApplicationSettings>
{
    public ResourceSettings m_Resource = new ResourceSettings();

    public static ResourceSettings Resource
    {
        get { return SingletonMonoBehaviour<ApplicationSettings>.Instance.m_Resource; }
    }

    protected override void Awake()
    {
        base.Awake();

        Resource.m_LoadResources = false;
    }
}
