/*
 * Scrollable chat history drawn into one UILabel, in which tagged keywords become clickable,
 * underlined regions. Add wraps each entry with KeywordWrapText into a Paragraph of LineKeyword
 * lines, and each line lists the keywords on it. At most maxEntries paragraphs are kept.
 * UpdateVisibleText writes the window of lines selected by mScroll into the label and builds one
 * box collider per keyword through AddCollider. OnScroll and OnDrag change mScroll and redraw.
 * Keywords are written as "<keyword><type,id>name<->", and NGUI color codes may appear in the
 * text.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Text list turns a UILabel into a scrollable multi-line select-able list of entries.
/// </summary>

[AddComponentMenu("NGUI/UI/Text List(f9 #)")]
public class UITextListEx : MonoBehaviour
{
	public enum Style
	{
		Text,
		Chat,
	}
	
	/// <summary>
	/// One clickable keyword, or the part of it on one line. name is the raw text between tag and
	/// "&lt;-&gt;", and namePara is its visible characters on this line. sType and sID come from
	/// the tag, and offsetString counts the visible characters before it on the line.
	/// </summary>
	public struct KeyWords
	{
		public string name;
		public string namePara;
		public string sType;
		public string sID;
		public int offsetString;
	}
	
	/// <summary>
	/// One wrapped display line with its markup removed, plus the keywords that start or continue
	/// on it.
	/// </summary>
	public struct LineKeyword
	{
		public string color;
		public string text;
		public List<KeyWords> keywords;
	} 
	
	/// <summary>
	/// One added entry: its source text and the lines it wraps into. line.Count is what it
	/// contributes to mTotalLines.
	/// </summary>
	public class Paragraph
	{
		public string text;
		public List<LineKeyword> line;
	}
	
	public Style style;					// Style can either be text or chat
	public UILabel textLabel;			// Ref to the label that will have its text set to the history
	public int maxEntries = 50;			// Max number of entries in history
	public bool supportScrollWheel = true;
	public bool supportUnderline = true;
	public string colliderFuncName = string.Empty;	//用以在functions.cs 中写下响应处理过程
	
	/// <summary>
	/// Filled from the collider in Awake unless set above zero.
	/// </summary>
	public float maxWidth;
	public float maxHeight;
	/// <summary>
	/// Scroll position in lines, kept at 0 or more; UpdateVisibleText clamps it from above.
	/// </summary>
	public float mScroll;
	
	protected char[] mSeparator = new char[] { '\n' };
	protected bool mSelected = false;
	protected List<Paragraph> mParagraphs = new List<Paragraph>();//节点数组
	
	/// <summary>
	/// Sum of the line counts of all paragraphs, recounted on each Add.
	/// </summary>
	protected int mTotalLines = 0;
	
	private int extraLines;		//额外的行数用以判断该显示第几行
	
	private GameObject colliders;	// 碰撞盒
	private List<GameObject> colliderList = new List<GameObject>();
	
	/// <summary>
	/// Clear the history list.
	/// </summary>
	
	public void Clear ()
	{
		mParagraphs.Clear();
		UpdateVisibleText();
	}
	
	/// <summary>
	/// Add a new line to the history list.
	/// </summary>
	
	public void Add (string text)
	{
		Add(text, true);
	}
    public void RemoveLast()
    {
        // Drops the entry at index 0, the oldest. mTotalLines is not recounted and the label is
        // not redrawn here.
        if (mParagraphs.Count > 0)  mParagraphs.RemoveAt(0);
    }
	/// <summary>
	/// Add a new line to the history list.
	/// </summary>
	
	public void Add (string text, bool updateVisible)
	{
        Paragraph para = null;
        // When the list is full, the oldest paragraph object is taken off the front and reused as
        // the new entry at the end.
        if (mParagraphs.Count < maxEntries) para = new Paragraph();
        else
        {
            para = mParagraphs[0];
            mParagraphs.RemoveAt(0);
        }

        para.text = text;
        para.line = new List<LineKeyword>();
		if (textLabel != null && textLabel.font != null)
        {
            // The returned string is discarded; KeywordWrapText fills para.line, which is what the
            // list uses. Without a label or font, para.line stays empty and the entry adds no
            // lines.
            UITextListEx.KeywordWrapText(ref para, maxWidth / textLabel.transform.localScale.y, textLabel, true, true).Split(mSeparator);
        }
        mParagraphs.Add(para);

		mTotalLines = 0;
		for (int i = 0, imax = mParagraphs.Count; i < imax; ++i)
			mTotalLines += mParagraphs[i].line.Count;
		if (updateVisible) UpdateVisibleText();
	}

	void Awake ()
	{
		if (textLabel == null) textLabel = GetComponentInChildren<UILabel>();
		
		// A line width of 0 keeps the label from re-wrapping the lines built here.
		if (textLabel != null) textLabel.lineWidth = 0;

		Collider col = collider;

		if (col != null)
		{
			// Defaults are the collider's world size divided by this object's world scale.
			if (maxHeight <= 0) 
				maxHeight = col.bounds.size.y / (transform.lossyScale.y);
			if (maxWidth <= 0)
				maxWidth = col.bounds.size.x / (transform.lossyScale.x);
		}
	}

	/// <summary>
	/// Notification of the parent object having been selected.
	/// </summary>
	
	void OnSelect (bool selected) { mSelected = selected; }

	/// <summary>
	/// Rebuild the label text.
	/// </summary>
	
	public void UpdateVisibleText()
	{
		// 释放后再构造
		if(colliders != null)
		{
            // Colliders from the previous draw are destroyed before new ones are made for the
            // lines now visible.
            foreach (GameObject go in colliderList)
            {
                Destroy(go);
            }
            colliderList.Clear();
		}
		
		if (textLabel != null)
		{
			UIFont font = textLabel.font;

			if (font != null)
			{
				// Figure out the maximum number of lines to show at once
				int mLines = 0;
				// The label's y scale is one line's height, so a height of 200 at scale 20 shows
				// 10 lines. Without a height the limit is 100000.
				int maxLines = (maxHeight > 0) ? Mathf.FloorToInt(maxHeight / textLabel.cachedTransform.localScale.y) : 100000;
				int sScroll = Mathf.RoundToInt(mScroll);
				extraLines = 0;
				
				// Keeps the window from running past the last line; with 30 lines and 10 visible,
				// a scroll of 25 becomes 20.
				if(maxLines + sScroll > mTotalLines)	// 以防拖拽时候出现空格
				{
					sScroll = Mathf.Max(0, mTotalLines - maxLines);
					mScroll = sScroll;
				}
            
				if (style == Style.Chat) sScroll = Mathf.Max(0, mTotalLines - maxLines - sScroll);

				string val = string.Empty;
				bool flag =true;
				for (int i = 0, imax = mParagraphs.Count; i < imax; ++i)
				{
					Paragraph p = mParagraphs[i];
					// Whole paragraphs are skipped while lines remain to skip. The first paragraph
					// that reaches the window is shown complete.
					sScroll -= p.line.Count;
					if(sScroll > 0)
					{
						continue;
					} else
					{
						// Skipping 20 lines over paragraphs of 8 leaves -4 at the third, so
						// extraLines = 4. Its first 4 lines sit above the window, and the line
						// limit grows by 4 to make room for them.
						if(flag == true)
						{
							flag = false;
							extraLines = sScroll + p.line.Count;	// 拖拽最上方楼层 避免off-set
						}
						foreach(LineKeyword lineKeyword in p.line)
						{
							mLines ++;
							if (val.Length > 0) val += "\n";
							val += lineKeyword.text;
							foreach(KeyWords keywords in lineKeyword.keywords)
							{
								// mLines is the line's 1-based position in the label text, which
								// AddCollider uses to place the box.
								AddCollider(lineKeyword.text, keywords, mLines);
							}
							if (mLines >= maxLines + extraLines)	// 多载入一行避免出现空行
								break;
						}
					}
					if(mLines >= maxLines + extraLines)
						break;
					
				}
				
				textLabel.text = val;
			}
		}
	}

	/// <summary>
	/// Scroll the text up or down.
	/// </summary>

	void OnScroll (float val)
	{
		if (mSelected && supportScrollWheel)
		{
			// Chat style scrolls with the wheel direction, text style against it.
			val *= (style == Style.Chat) ? 1f : -1f;
			
			mScroll = Mathf.Max(0, mScroll + val);
			
			UpdateVisibleText();
		}
	}

	/// <summary>
	/// Support dragging the contents of the text list if it's inside a scroll view.
	/// </summary>

	void OnDrag (Vector2 delta)
	{
		// Ten units of drag move one line; dragging up lowers mScroll.
		delta.y *= -0.1f;
		mScroll = Mathf.Max(0, mScroll + delta.y);
		UpdateVisibleText();
	}
	
	private void AddCollider(string txt, KeyWords keywords, int lineNum)
	{
		// 添加碰撞盒
		txt = DeleteSpecialString(txt);
		// Visible text before the keyword on this line. Its printed width gives the box's x
		// offset.
		string txtKey = txt.Remove(keywords.offsetString);
		int maxLine = mTotalLines;
		int maxLines = (maxHeight > 0) ? Mathf.FloorToInt(maxHeight / textLabel.cachedTransform.localScale.y) : 100000;
		// Number of lines now in the label: the full history or the visible window, whichever is
		// smaller.
		if(maxLine > maxLines + extraLines)
			maxLine = maxLines + extraLines;
		if(colliders == null)
		{
            // The collider parent is found or created once, then reused.
            Transform parent = transform.FindChild("Colliders");
            if (parent == null)
            {
                colliders = NGUITools.AddChild(gameObject);
                colliders.name = "Colliders";
            }
            else
            {
                colliders = parent.gameObject;
            }
		}
		GameObject go = NGUITools.AddChild(colliders);
		colliderList.Add(go);
		// Type 3, ID 7 and name Sword give the name "3,7-Sword".
		go.name = keywords.sType + "," + keywords.sID + "-" + keywords.name;
		BoxCollider box = NGUITools.AddWidgetCollider(go);
		// A click sends the message named by colliderFuncName to this object.
		GlobalMethod.RegistObjectMessage(go, gameObject, colliderFuncName, UIButtonMessage.Trigger.OnClick, true);
		Vector3 sizeKeywords = textLabel.font.CalculatePrintedSize(keywords.namePara, true, UIFont.SymbolStyle.None);
		Vector3 size;
		size = new Vector3();
		// The box is as wide as the keyword's visible text on this line and one line high.
		size.x = sizeKeywords.x * textLabel.transform.localScale.x;
		size.y = textLabel.transform.localScale.y;
		size.z = -2;
		box.size = size;
		Vector3 offset = textLabel.font.CalculatePrintedSize(txtKey, true, UIFont.SymbolStyle.None);
		Vector3 center;
		center = new Vector3();
		// Centre x is the prefix width plus half the box, both in label-scaled units.
		center.x = offset.x * textLabel.transform.localScale.x + size.x / 2f;
		Vector3 localPos = textLabel.transform.localPosition;
		
		switch (textLabel.pivot)
		{
		case UIWidget.Pivot.BottomLeft:
		{
			localPos.y += (maxLine - lineNum) * textLabel.transform.localScale.y;
			center.y = size.y / 2 ;
		}
			break;
		case UIWidget.Pivot.TopLeft:
		{
			localPos.y -= (lineNum-1) * textLabel.transform.localScale.y;
			center.y = -size.y / 2 ;
		}
			break;
		default:
		{
			localPos.y += (maxLine - lineNum) * textLabel.transform.localScale.y;
			center.y = size.y / 2 ;
		}
			break;
		} 
		localPos.z = 0;
		
		go.transform.localPosition = localPos;
		box.center = center;
		if (supportUnderline == true)	// 添加下划线
		{
			// The underline prefab loads asynchronously. It is placed one unit below the box
			// centre and filled with underscores.
			AssetBundleLoader.AddChild(go, "DynamicPrefabs/UIUnit/Label-Underline", null, delegate(GameObject items) {
				GameObject underline = items;
				underline.name = "Label-Underline";
				center.y -= 1;
				underline.transform.localPosition = center;
				underline.transform.localScale = textLabel.transform.localScale;
				UILabel lbUnder = underline.GetComponent<UILabel>();
				lbUnder.text = "";
				// Underscore count is the keyword width over one underscore's width; 60 over 10
				// gives 6.
				int roundnum = Mathf.RoundToInt(sizeKeywords.x / lbUnder.font.CalculatePrintedSize("_", true, UIFont.SymbolStyle.None).x);
				for(int i = 0 ; i < roundnum ; i ++)
				{
					lbUnder.text +=  "_";
				}
			});
		}
	}

	/// <summary>
	/// Returns the index of sKey in txt, or -1; sValue is left untouched.
	/// </summary>
	private int UnpackKeyWord(string txt, string sKey, ref string sValue)
	{
		int index = txt.IndexOf(sKey);
		
		return index;
	}
	private string DeleteSpecialString(string txt)
	{
		string strTxt = txt.Replace("[-]", string.Empty);	// 去掉NGUI中一些特殊字符串
		txt = string.Empty;
		for(int i =0; i < strTxt.Length ; i ++)
		{
			// Skips any 8-character bracket group such as a color code. "[-]" was removed above,
			// leaving only visible text.
			if(strTxt[i] == '[' && i + 7 < strTxt.Length && strTxt[i + 7] == ']')
			{
				i += 7;
			} else
			{
				txt += strTxt[i];
			}
		}
		return txt;
	}
	
	/// <summary>
	/// Same stripping as DeleteSpecialString.
	/// </summary>
	private string GetKeywordID(string txt)
	{
		string strTxt = txt.Replace("[-]", string.Empty); // 去掉NGUI中一些特殊字符串
		txt = string.Empty;
		for(int i =0; i < strTxt.Length ; i ++)
		{
			if(strTxt[i] == '[' && i + 7 < strTxt.Length && strTxt[i + 7] == ']')
			{
				i += 7;
			} else
			{
				txt += strTxt[i];
			}
		}
		return txt;
	}
	
	/// <summary>
	/// Wraps the text around a given maximum width, taking font size and scale into perspective.
	/// Returns a printable string with embedded newlines.
	/// </summary>
	/// <param name="maxWidth">Specified in pixels. Divide by your font size to get the maxChars value.</param>
	/// <param name="label">This parameter is made non-optional as you'll want to determine its value prior to calling WrapText() anyway.</param>
	/// <param name="multiline">If set to false, the text will be truncated instead of wrapped.</param>
	/// <param name="encoding">Needs to be enabled to support color, bold, or other encoded symbols.</param>
	/// <returns></returns>
	public static string KeywordWrapText (ref Paragraph para, float maxWidth, UILabel label, bool multiline, bool encoding)
	{
		string text = para.text;
		int maxChars = Mathf.RoundToInt(maxWidth * label.font.size);
		// Below one unit of width the text is returned unwrapped, and para.line is left as the
		// caller set it.
		if (maxChars < 1)
			return text;

		StringBuilder sb = new StringBuilder();
		int textLength = text.Length;
		int remainingSpace = maxChars;
		int start = 0;
		int offset = 0;
		// Visible characters so far on the current line; stored as a keyword's offsetString.
		int offWord = 0;
		bool lineIsEmpty = true;
		
		int previousChar = 0;
		LineKeyword line;
		line = new LineKeyword();
		// Markup characters passed since the last visible glyph. On a wrap they are left out of
		// the finished line and moved to the next one.
		int k = 0;
		bool isKeyWord = false;
		string sName = string.Empty;
		string sNamePara = string.Empty;
		KeyWords keyWords = new KeyWords();
		string sType = string.Empty;
		string sID = string.Empty;
		int offsetString = 0;
		line.keywords = new List<KeyWords>();
		
		para.line = new List<LineKeyword>();
		// Run through all characters
		for (; offset < textLength; ++offset)
		{
			char ch = text[offset];

			// New line character -- start a new line
			if (ch == '\n')
			{
				// A hard newline closes the current line with its keywords and starts a fresh one.
				if (!multiline) break;
				remainingSpace = maxChars;

				// Add the previous word to the final string
				if (start < offset)
				{	
					offWord = 0;
					line.text = text.Substring(start, offset - start);
					line.text = DeleteKeyString(line);
					para.line.Add(line);
					line = new LineKeyword();
					line.keywords = new List<KeyWords>();
					sb.Append( line.text);
				}
				else sb.Append(ch);

				lineIsEmpty = true;
				start = offset + 1;
				previousChar = 0;
				continue;
			}

			// Skip past encoded symbols (Example: "[-]" for resetting color, or "[ff0000]" for setting color)
			if (encoding && ch == '[' && offset + 2 < textLength)
			{
				    // "[-]" is three characters and is skipped. A '[' with ']' seven places later
				    // is an 8-character color code, which is skipped and counted in k.
				    if (text[offset + 1] == '-' && text[offset + 2] == ']')
					{
						offset += 2;
						k = 0;
						continue;
					}
				
                if (offset + 7 < textLength)
                {
                    if (text[offset + 7] == ']')
                    {
                        offset += 7;
                        k += 8;
                        continue;
                    }
				}
			}

            // 解析keyword结构
            if (ch == '<' && offset + 2 < textLength)
            {
                // "<->" ends a keyword, and its collected name, visible text and start offset are
                // recorded on the current line.
                if (text[offset + 1] == '-' && text[offset + 2] == '>')
                {
                    offset += 2;
                    k = 0;
                    isKeyWord = false;
                    keyWords = new KeyWords();
                    keyWords.name = sName;
                    keyWords.namePara = sNamePara;
                    keyWords.sID = sID;
                    keyWords.sType = sType;
                    keyWords.offsetString = offsetString;
                    line.keywords.Add(keyWords);
                    sNamePara = string.Empty;
                    sName = string.Empty;
                    continue;
                }
                if (offset + 16 < textLength)
                {
                    // "<keyword><3,7>Sword<->" at offset 0 gives sType "3" and sID "7". offset
                    // lands on the '>' at 13, so the next character read is 'S', sName is "Sword",
                    // and k grows by 14.
                    if (text.Substring(offset, "<keyword><".Length) == "<keyword><")
                    {
                        int index = offset + "<keyword><".Length;
                        sType = string.Empty;
                        for (; index < text.Length && text[index] != ','; ++index)
                        {
                            sType += text[index];
                        }
                        ++index;
                        sID = string.Empty;
                        for (; index < text.Length && text[index] != '>'; ++index)
                        {
                            sID += text[index];
                        }
                        if (index < text.Length)
                        {
                            index = offset;
                            offset += "keyword><".Length + sType.Length + 1 + sID.Length + 1;
                            int nameIndex = text.Substring(offset + 1, text.Length - offset - 1).IndexOf("<->");
                            // With no later "<->", or an empty name, scanning resumes right after
                            // the '<' and the rest of the tag is read as plain characters.
                            if (nameIndex > 0)
                            {
                                sName = text.Substring(offset + 1, nameIndex);
                                k += "<keyword><".Length + sType.Length + 1 + sID.Length + 1;

                                isKeyWord = true;
                                offsetString = offWord;
                            }
                            else
                            {
                                isKeyWord = false;
                                offset = index;
                            }
                            continue;
                        }
                    }
                }
            }

			// Get the visible character and its size. 
			BMGlyph glyph = label.font.bmFont.GetGlyph(ch);

			if (glyph != null)
			{
				// Glyph cost is spacing plus advance, plus kerning with the previous character
				// when there is one.
				int glyphWidth = label.font.horizontalSpacing + ((previousChar != 0) ? glyph.advance + glyph.GetKerning(previousChar) : glyph.advance);
				remainingSpace -= glyphWidth;
				++offWord;
				// Doesn't fit?
				if (remainingSpace < 0)
				{
					offWord = 0;
					// Last word on the line should not be wrapped
					if (lineIsEmpty || !multiline)
					{  
						// Cuts the finished line before the overflowing character, leaving out the
						// k markup characters just before it.
						line.text = text.Substring(start, Mathf.Max(0, offset - start - k));
						if (!multiline) 
						{
							start = offset;
							break;
						}
						EndLine(ref sb);
						// Start a brand-new line
						lineIsEmpty = true;
						
						// An overflowing space is dropped. Any other character opens the next
						// line, which starts at the markup before it.
						if (ch == ' ') 
						{
							start = offset + 1 - k;
							remainingSpace = maxChars;
						}
						else 
						{
							start = offset - k;
							remainingSpace = maxChars - glyphWidth;
						}
						previousChar = 0;
						// Handles a keyword split by the wrap. If its tag came right before this
						// character, the keyword just starts the new line at offset 0. Otherwise
						// the part so far is recorded on the old line, and a new part begins with
						// this character.
						if(isKeyWord == true)
						{
							if (k > 0) {
								sNamePara += ch;
								offsetString = 0;
							} else {
								keyWords = new KeyWords();
								keyWords.name = sName;
								keyWords.namePara = sNamePara;
								keyWords.sID = sID;
								keyWords.sType = sType;
								keyWords.offsetString = offsetString;
								line.keywords.Add(keyWords);
								
								sNamePara =  string.Empty + ch;
								
								offsetString = 0;
							}
						}
						offWord = 1;
						// Keyword tags are removed from the line text before it is stored.
						line.text =DeleteKeyString(line);
						para.line.Add(line);
						line = new LineKeyword();
						line.keywords = new List<KeyWords>();
						sb.Append(line.text);
					}
					else
					{
                        while (start < textLength && text[start] == ' ') ++start;

						// Start a brand-new line
						lineIsEmpty = true;
						remainingSpace = maxChars;
						offset = start - 1;
						previousChar = 0;
						
						if (!multiline) break;
						EndLine(ref sb);
						continue;
					}
				}
				else{
					previousChar = ch;
					if(isKeyWord == true)
						sNamePara += ch;
				}
				k = 0;
			}
		}
		// Convert the buffer into a string. Despite BreakLine operation, we still may have something left over.
		if (start < offset)
		{
			// Whatever follows the last break becomes the final line.
			line.text = text.Substring(start, offset - start);
			line.text = DeleteKeyString(line);
			para.line.Add(line);
			sb.Append(line.text);
		}
		return sb.ToString();
	}

	/// <summary>
	/// End the current line, making sure there is no trailing space.
	/// </summary>
	
	static void EndLine (ref StringBuilder s)
	{
		// A trailing space is turned into the newline; otherwise one is appended.
		int max = s.Length - 1;
		if (max > 0 && s[max] == ' ') s[max] = '\n';
		else
			s.Append('\n');
	}
	
	/// <summary>
	/// Removes "&lt;keyword&gt;", "&lt;-&gt;" and the "&lt;type,id&gt;" tag of each keyword
	/// recorded on the line; tags of keywords not yet recorded stay.
	/// </summary>
	public static string DeleteKeyString(LineKeyword line)
	{
		string txt = line.text.Replace("<keyword>", String.Empty);
		txt = txt.Replace("<->",String.Empty);
		if(line.keywords != null)
		foreach(var keyword in line.keywords)
		{
			string strKeyWord = "<" + keyword.sType + ','+ keyword.sID+">";
			txt = txt.Replace(strKeyWord, String.Empty);
		}
		return txt;
	}
}
