/*
 * Message popup with an extra description label taken from the same part dictionary as the base
 * labels. The base SetData runs the virtual Initialize, which reaches this override and caches the
 * label, and then the description is set through SetLabelText, so it also accepts a leading
 * font-size block.
 */
using UnityEngine;

namespace FENNODEX {
  public class MessagePopupWithDescription : MessagePopup {
    /// <summary>
    /// Key 10 sits in the same dictionary as the base keys 1, 2 and 100.
    /// </summary>
    enum Parts {
      kDescription                         = 10,
    }

    UILabel          _descriptionLabel                                   = null;

    //===================================================================================================================
    #region Setter/ Getter
    #endregion

    //===================================================================================================================
    #region Base
    protected override bool Initialize() {
      // The label is cached only on the call where the base setup actually ran.
      if(!base.Initialize()) return false;

      _descriptionLabel            = _parts[(int)Parts.kDescription].GetComponent<UILabel>();

      return true;
    }
    #endregion

    //===================================================================================================================
    #region Public
    public void SetData(QUADABEX.GlobalMessagePopup.PopupType type, string title, string message, string description, 
      string okButtonString = "", System.Action okCallback = null, string cancelButtonString = "", System.Action cancelCallback = null) {

      // The base SetData calls Initialize through virtual dispatch when needed, so
      // _descriptionLabel is set before the next line runs.
      SetData(type, title, message, okButtonString, okCallback, cancelButtonString, cancelCallback);
      SetLabelText(_descriptionLabel, description);
    }
    #endregion

    //===================================================================================================================
    #region Private

    #endregion
  }
}
