/*
 * Steps through an XML string one tag at a time, using idx as a cursor that is kept between calls.
 * Each Read finds the next '<...>' pair, sets tagName and whether the tag opens or closes, and for
 * an opening tag takes the trimmed text up to the next '<' as content. Attributes, comments and
 * self-closing markers are not handled specially; everything between the brackets becomes tagName.
 */
using System;

public class TinyXmlReader
{
	private string xmlString = string.Empty;
	public string tagName = string.Empty;
	public string content = string.Empty;
	public bool isOpeningTag = false;
	
	/// <summary>
	/// Cursor into xmlString. After a successful Read it rests on the '&gt;' of the last tag.
	/// </summary>
	private int idx = 0;
	
	public TinyXmlReader(string newXmlString)
	{
		xmlString = newXmlString;
	}

    public bool Read()
    {
        //find the opening tag
        idx = xmlString.IndexOf("<", idx);

        // on non-existance of opening tag, might be the ending of the xml and no more tags to
        // parse left
        if (-1 == idx)
        {
            idx = xmlString.Length;
            return false;
        }

        ++idx;

		// find the end of the tag
        int eindex = xmlString.IndexOf(">", idx);
        if (-1 == eindex)
            return false;
        // Example: for '<name>Bob</name>' the first Read gives tagName 'name' and content 'Bob'.
        // The second gives 'name' with isOpeningTag false.
        tagName = xmlString.Substring(idx,eindex-idx);
        idx = eindex; // No processing to be done on tags
		
        // is it a closing tag
        if(tagName.StartsWith("/")) 
		{
			isOpeningTag = false;
			tagName = tagName.Remove(0,1);
		}
		else
		{
			isOpeningTag = true;
		}

        // Closing tags leave content as it was after the last opening tag.
        if (isOpeningTag == true)
        {        
            // only opening tags have content
            int cindex = xmlString.IndexOf("<",idx);
            // An opening tag with no later '<' makes Read return false, even though tagName has
            // already been set.
            if (-1 == cindex)
                return false;
            content = xmlString.Substring(idx+1, cindex-idx-1);
            content = content.Trim();
        }
    	return true;
	}
	
	public bool Read(string endingTag)
	{
		bool retVal = Read();
		// Lets a loop stop at the tag that ends a section: this returns false once '</endingTag>'
		// is read, and otherwise returns Read's result.
		if (tagName == endingTag && isOpeningTag == false)
			retVal = false;
		return retVal;
	}
}
