/*
 * Parses one tab-split row of fixed chatting detail data into a number, a link number, a
 * FixedChatType and a content string. ChangeLocalizeData can later replace that string with the
 * first column of a localized row.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace QUADABEX
{
    public class TableFixedChattingDetailData
    {
        protected int               _no;
        protected int               _nextContentLink;
        protected FixedChatType        _type;
        protected string            _fixedChattingContent;
        
        public TableFixedChattingDetailData(string[] splitData)
        {
            // Needs at least four fields; non-numeric number columns make Convert.ToInt32 throw,
            // and the enum cast keeps undefined values unchanged.
            _no                         = Convert.ToInt32(splitData[0]);
            _nextContentLink            = Convert.ToInt32(splitData[1]);
            _type                       = (FixedChatType)Convert.ToInt32(splitData[2]);
            _fixedChattingContent       = splitData[3];
        }
        
        public int no { get { return _no; } }
        public int nextContentLink { get { return _nextContentLink; } }
        public FixedChatType type { get { return _type; } }
        public string fixedChattingContent { get { return _fixedChattingContent; } }

        public void ChangeLocalizeData(List<string> localizeString)
        {
            _fixedChattingContent = localizeString[0];
        }
    }
}
