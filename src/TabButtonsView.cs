/*
 * Tab switcher: one index decides which tab and active-button objects are shown, and every dimmer
 * except the selected one is shown. Buttons report presses through OnTabPressed, which maps the
 * sender to its index in _tabButtonSenders. An optional predicate from Init can block a switch,
 * and OnTabChanged is raised after each accepted one.
 */
using System;
using UnityEngine;

public class TabButtonsView : MonoBehaviour
{
    [SerializeField] private System.Collections.Generic.List<GameObject> _dimmers;
    [SerializeField] private System.Collections.Generic.List<GameObject> _activeTabButton;
    [SerializeField] private System.Collections.Generic.List<GameObject> _tabs;
    [SerializeField] private System.Collections.Generic.List<GameObject> _tabButtonSenders;
    /// <summary>
    /// -1 means no tab is selected automatically. OnEnable runs before Start, so when both are set
    /// the start tab is selected last on the first activation.
    /// </summary>
    [SerializeField] private int _activatedTabOnEnable = -1;
    [SerializeField] private int _activatedTabOnStart = -1;
    
    /// <summary>
    /// Optional check set through Init; when it is null, any index is accepted.
    /// </summary>
    private Func<int, bool> _canActivateTab;
    
    public event Action<int> OnTabChanged; 

    
    private void Start()
    {
        if (_activatedTabOnStart != -1)
        {
            SetSelected(_activatedTabOnStart);
        }
    }

    private void OnEnable()
    {
        if (_activatedTabOnEnable != -1)
        {
            SetSelected(_activatedTabOnEnable);
        }
    }
    
    public void Init(Func<int, bool> canActivateTab)
    {
        _canActivateTab = canActivateTab;
    }

    public int SelectedInd
    {
        get;
        private set;
    }
    
    public void SetSelected(int ind)
    {
        // A rejected index changes nothing: no objects are toggled and no event is raised.
        if (_canActivateTab != null && !_canActivateTab(ind))
        {
            return;
        }

        SelectedInd = ind;
        if (_dimmers != null)
        {
            for (int i = 0; i < _dimmers.Count; i++)
            {
                _dimmers[i].SetActive(i != ind);
            }
        }


        if (_activeTabButton != null)
        {
            for (int i = 0; i < _activeTabButton.Count; i++)
            {
                // Missing entries are skipped here and in _tabs.
                if (_activeTabButton[i] != null)
                {
                    _activeTabButton[i].SetActive(i == ind);
                }
            }
        }
        
        if (_tabs != null)
        {
            for (int i = 0; i < _tabs.Count; i++)
            {
                if (_tabs[i] != null)
                {
                    _tabs[i].SetActive(i == ind);
                }
            }
        }

        if (OnTabChanged != null)
        {
            OnTabChanged(ind);
        }
    }
    
    public void OnTabPressed(GameObject sender)
    {
        // Senders not in the list are ignored; a sender's position is used as the index into the
        // dimmer, button and tab lists.
        int ind = _tabButtonSenders.IndexOf(sender);
        if (ind == -1)
        {
            return;
        }
        
        SetSelected(ind);
    }
}
