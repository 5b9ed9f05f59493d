/*
 * Keeps a single mind animation, chosen by level, as a child of this object's RectTransform. When
 * the level changes, the current instance is destroyed and a new one is created from the matching
 * prefab. The new instance gets the configured scale and the level, and then its upgrade
 * visibility is refreshed.
 */
using UnityEngine;

public class StaticAnimContainer : MonoBehaviour {

    [SerializeField]
    private GameObject _mind01Prefab;

    [SerializeField]
    private GameObject _mind02Prefab;

    [SerializeField]
    private GameObject _mind03Prefab;

    [SerializeField]
    private GameObject _mind04Prefab;

    [SerializeField]
    private GameObject _mind05Prefab;

    [SerializeField]
    private GameObject _mind06Prefab;

    [SerializeField]
    private GameObject _mind07Prefab;

    [SerializeField]
    private GameObject _mind08Prefab;

    [SerializeField]
    private GameObject _mind09Prefab;

    [SerializeField]
    private GameObject _mind10Prefab;

    private GameObject _mindAnimation;
    private MindLevel _mindLevel;

    [SerializeField]
    private float _scale = 1f;

    void Start() {
    }

    /// <summary>
    /// Nothing happens if no animation has been created yet.
    /// </summary>
    public void UpdateUpgradeVisibility() {
        if (_mindAnimation != null)
            _mindAnimation.GetComponent<MindAnimController>().UpdateUpgradeVisibility();
    }

    public void SetCurrentAnimLevel(MindLevel mindLevel) {

        // Setting the level that is already shown does nothing, so the animation is not created
        // again.
        if (mindLevel == _mindLevel)
            return;

        _mindLevel = mindLevel;

        if (_mindAnimation != null)
            Destroy(_mindAnimation);

        _mindAnimation = Instantiate(GetAppropriateAnimPrefab(mindLevel));
        // By default SetParent keeps the world position, and the next line then sets the local
        // scale. For example, with _scale 0.5 the width and height are halved and depth stays at
        // 1.
        _mindAnimation.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
        _mindAnimation.GetComponent<RectTransform>().localScale = new Vector3(_scale, _scale, 1f);
        _mindAnimation.GetComponent<MindAnimController>().MindLevel = mindLevel;

        // Refreshes the new instance, because it starts with the prefab's own upgrade visibility.
        UpdateUpgradeVisibility();
    }

    private GameObject GetAppropriateAnimPrefab(MindLevel mindLevel) {
        // Levels 0 and 1 share the first prefab. Any number outside 0 to 10 falls through to the
        // ArgumentException. That happens before any instance is created, but after the old
        // animation has already been destroyed.
        switch (mindLevel.Number) {
            case 0:
            case 1:
                return _mind01Prefab;
            case 2:
                return _mind02Prefab;
            case 3:
                return _mind03Prefab;
            case 4:
                return _mind04Prefab;
            case 5:
                return _mind05Prefab;
            case 6:
                return _mind06Prefab;
            case 7:
                return _mind07Prefab;
            case 8:
                return _mind08Prefab;
            case 9:
                return _mind09Prefab;
            case 10:
                return _mind10Prefab;
        }

        throw new System.ArgumentException();
    }
}
