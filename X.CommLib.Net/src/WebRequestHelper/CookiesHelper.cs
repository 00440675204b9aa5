/*
 * Turns raw cookie text into name/value pairs and back, and compares cookies and request data
 * between two saved HTTP session text files, writing the comparison to the trace output. Most
 * methods go through SplitCookies, which parses a ';'-separated string into a case-insensitive
 * dictionary, and the dictionary overload of CombinCookies, which writes one back as "name=value"
 * parts joined by ';'. FormatCookie sits between them: it protects the ';' inside expiry dates and
 * drops cookie attributes, so only real cookie pairs are left. The Show methods read header lines,
 * the request line and the body line from the files, then print the two sides next to each other.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using X.CommLib.Net.Miscellaneous;
using X.CommLib.Office;

namespace X.CommLib.Net.WebRequestHelper
    {
    /// <summary>
    /// Stateless helpers; every member is static and no data is shared between calls, so the
    /// methods can be called in any order.
    /// </summary>
    public static class
    CookiesHelper
    {

    /// <summary>
    /// Built anew on each read: a run of 32 '=' characters printed under each section title.
    /// </summary>
    private static string
    ShowInfoSeparate
    {
        get { return new string ( '=' , 32 ); }
    }


    /// <summary>
    /// Returns every Set-Cookie header of the response joined with ';', or an empty string when the
    /// response, its headers or the header is missing. Attributes such as path or expires stay in
    /// the result; FormatCookie strips them later. Example: headers "a=1; path=/" and "b=2" give
    /// "a=1; path=/;b=2".
    /// </summary>
    public static string
    GetResponseCookies( WebResponse
        webResponse )
        {
        string[] cookies = null;
        if( webResponse != null &&
            webResponse.Headers != null )
            {
            cookies =
                webResponse.Headers.GetValues ( "Set-Cookie" );
            }

        return cookies != null ? string.Join ( ";" , cookies ) : string.Empty;
        }


    public static void
    AddCookies(
        CookieContainer
            cookieCollection
        , string
            cookies
        , Uri
            uri
        )
        {
        // The string is split as it stands, with no FormatCookie pass, so any attribute pairs it
        // holds are added as cookies too. A null or empty string adds nothing.
        foreach( KeyValuePair<string , string> item in
            SplitCookies ( cookies ) )
            {
            // Each cookie is scoped to the whole site: path "/" and the host of the given URI as
            // its domain.
            var
                cookie =
                    new Cookie(
                        item.Key
                        , item.Value
                        , "/"
                        , uri.Host
                        );
            cookieCollection.Add ( cookie );
            }
        }


    /// <summary>
    /// Merges the response's Set-Cookie values into the old cookie string; the rules of the string
    /// overload apply, so a non-empty new value replaces the old one.
    /// </summary>
    public static string
    CombinCookies( WebResponse
        webResponse
                   , string
                       oldCookies
        )
        {
        string
            newCookies =
                GetResponseCookies ( webResponse );
        return CombinCookies ( oldCookies , newCookies );
        }


    /// <summary>
    /// Reads the Cookie header of the request rather than Set-Cookie; unlike GetResponseCookies,
    /// the request and its headers are used without a null check.
    /// </summary>
    public static string
    CombinCookies( WebRequest
        webRequest
                   , string
                       oldCookies
        )
        {
        string[]
            newCookies =
                webRequest.Headers.GetValues ( "Cookie" );
        string
            cookiesString
                = newCookies == null ? string.Empty : string.Join ( ";" , newCookies );
        return CombinCookies (
            oldCookies
            , cookiesString );
        }


    /// <summary>
    /// Writes the pairs as "name=value" joined by ';' with no space after it. A null value gives
    /// "name=", and pairs with a null or empty name are left out, after the assert reports them.
    /// Example: {a:1, b:null} gives "a=1;b=".
    /// </summary>
    public static string
    CombinCookies(
        IEnumerable<KeyValuePair<string , string>>
            cookieDictionary
        )
        {
        if( cookieDictionary == null )
            {
            return string.Empty;
            }

        var
            tempCookies =
                new List<string> ();
        foreach( KeyValuePair<string , string> kv in
            cookieDictionary )
            {
            var
                key =
                    kv.Key;
            // The assert only reports an empty name; the check below still skips it, so the method
            // goes on either way.
            System.Diagnostics.Trace.Assert ( !string.IsNullOrEmpty ( key ) );
            if( !string.IsNullOrEmpty ( key ) )
                {
                tempCookies.Add ( string.Format (
                    "{0}={1}"
                    , key
                    , kv.Value
                    ) );
                }
            }

        return string.Join ( ";" , tempCookies.ToArray () );
        }


    /// <summary>
    /// Both strings are normalised first, so attribute pairs never reach the merge. For each
    /// appended pair: "deleted" is ignored and leaves any earlier value as it was; a new name is
    /// added even with an empty value; an existing name is overwritten only by a non-empty value.
    /// Example: "a=1; b=2" plus "b=3; a=deleted; c=" gives a=1, b=3, c= in the result.
    /// </summary>
    public static string
    CombinCookies(
        string
            cookies
        , string
            appendCookies
        )
        {
        cookies =
            FormatCookie ( cookies );
        appendCookies =
            FormatCookie ( appendCookies );
        Dictionary<string , string>
            cookieDictionary =
                SplitCookies ( cookies );

        foreach( KeyValuePair<string , string> c in
            SplitCookies ( appendCookies ) )
            {
            string
                key =
                    c.Key , value =
                        c.Value;

            // A value of "deleted" is skipped, not treated as a removal; the name keeps its
            // earlier value or stays absent.
            if( value != "deleted" )
                {
                if( !cookieDictionary.ContainsKey ( key ) )
                    {
                    cookieDictionary.Add (
                        key
                        , value
                        );
                    }
                else
                    {
                    // An empty appended value never clears a stored one.
                    if( !string.IsNullOrEmpty ( value ) )
                        {
                        cookieDictionary[ key ] =
                            value;
                        }
                    }
                }
            }

        return CombinCookies ( cookieDictionary );
        }


    /// <summary>
    /// Returns only the cookie pairs of a Set-Cookie or Cookie string, with the known attributes
    /// removed. Names are unique in the result because it goes through SplitCookies.
    /// </summary>
    public static string
    FormatCookie( string
        cookieString )
        {
        // Input for which the IsNullOrWhiteSpace check holds gives an empty string.
        if( cookieString.IsNullOrWhiteSpace () )
            {
            return string.Empty;
            }

        // An expiry date of the form "expires=Sat;28-Jan-2017 ..." would be cut at its ';' by
        // SplitCookies, and the date part would then be read as a name with no value. The regex
        // changes only a ';' that comes after "expires=", an optional space and three word
        // characters, and that comes before an optional space and two digits. That gives
        // "expires=Sat,28-Jan-2017 ...", and it matches any letter case.
        string
            newCookie =
                Regex.Replace (
                    cookieString
                    , @"(?<=expires= ?\w{3});(?= ?\d{2})"
                    , ","
                    , RegexOptions.IgnoreCase
                    );
        // Removal goes through the dictionary's case-insensitive comparer, so "path" and "PATH" go
        // as well. Since names are unique after splitting, one removal per name drops that
        // attribute for every cookie in the string. Other attributes, such as Secure, are kept.
        var
            removeKeys =
                new[]{ "Domain" , "Path" , "Expires" , "HttpOnly" , "Max-Age" };
        var
            cookieDictionary =
                SplitCookies ( newCookie );
        Array.ForEach (
            removeKeys
            , removeKey => cookieDictionary.Remove ( removeKey ) );
        return CombinCookies ( cookieDictionary );
        }


    public static string
    FormatCookie( NameValueCollection
        header )
        {
        // Set-Cookie takes priority, and Cookie is used only when no Set-Cookie entry exists.
        // Several Set-Cookie entries are joined with ';', as GetResponseCookies does.
        string[]
            setCookies =
                header.GetValues ( "Set-Cookie" );
        string
            cookieString =
                setCookies != null ? string.Join ( ";" , setCookies ) : header.Get ( "Cookie" );
        // A header collection with neither entry gives an empty string.
        return cookieString != null ?
               FormatCookie (
                   cookieString
                   ) :
               string.Empty;
        }


    /// <summary>
    /// Returns every Cookie line of the saved session file, with values trimmed and joined by ';'.
    /// </summary>
    public static string
    LoadPostCookiesFromFiddlerFile(
        string
            filePath
        , Encoding
            encoding = null
        )
        {
        return LoadValueFromFiddlerFile (
            "Cookie"
            , filePath
            , encoding
            );
        }


    /// <summary>
    /// Returns every Set-Cookie line of the saved session file, joined by ';'. Their attributes are
    /// still present until the text is formatted.
    /// </summary>
    public static string
    LoadSetCookiesFromFiddlerFile(
        string
            filePath
        , Encoding
            encoding = null
        )
        {
        return LoadValueFromFiddlerFile (
            "Set-Cookie"
            , filePath
            , encoding
            );
        }


    /// <summary>
    /// Reads tab-separated cookie text, one cookie per line, and keeps only lines with at least
    /// three fields. The first field is the name and the second the value, both trimmed. Example:
    /// "sid\tabc\thost\t/" gives "sid=abc", while a line with two fields is dropped. The pairs are
    /// joined with "; "; SplitCookies trims each part, so the space after ';' does not matter to
    /// it.
    /// </summary>
    public static string
    ParseCookiesFromChromeCookieString(
        string
            cookieString
        )
        {
        IEnumerable<string>
            cookieStrings =
                cookieString.Split (
                    new[]
                        {
                        '\r'
                        , '\n'
                        }
                    , StringSplitOptions.RemoveEmptyEntries
                    )
                            .Select (
                                line => new
                                    {
                                    line
                                    , infos = line.Split (
                                          new[]
                                              {
                                              '\t'
                                              }
                                          )
                                    }
                                )
                            .Where (
                                c => c.infos.Length > 2
                                )
                            .Select (
                                c => string.Format (
                                    "{0}={1}"
                                    , c.infos[ 0 ].Trim ()
                                    , c.infos[ 1 ].Trim ()
                                    )
                                );

        return string.Join ( "; " , cookieStrings );
        }


    /// <summary>
    /// Reads the whole file with File.ReadAllText's default encoding handling, then parses it as
    /// tab-separated cookie lines.
    /// </summary>
    public static string
    ReadCookiesFromChromeCookieFile(
        string
            filePath
        )
        {
        string
            cookieString =
                File.ReadAllText ( filePath );
        return ParseCookiesFromChromeCookieString ( cookieString );
        }


    /// <summary>
    /// Both strings are formatted before splitting, so attributes such as path or expires take no
    /// part in the comparison. Names are matched without regard to case.
    /// </summary>
    public static void
    ShowCompareCookiesKey(
        string
            cookies1
        , string
            cookies2
        )
        {
        Dictionary<string , string>
            cookieDic1 =
                SplitCookies ( FormatCookie ( cookies1 ) );
        Dictionary<string , string>
            cookieDic2 =
                SplitCookies ( FormatCookie ( cookies2 ) );


        ShowCompareDictionary ( cookieDic1 , cookieDic2 );
        }


    /// <summary>
    /// Writes both request URLs, then the details of each through Url.OutputUrlDetail. A file with
    /// no GET or POST request line makes the URL lookup throw, which ends this method.
    /// </summary>
    public static void
    ShowFiddlerGetUrls(
        string
            file1
        , string
            file2
        , Encoding
            encoding = null
        )
        {
        System.Diagnostics.Trace.WriteLine ( "比较两个文件中Get Url 参数的不同" );
        System.Diagnostics.Trace.WriteLine ( ShowInfoSeparate );
        System.Diagnostics.Trace.WriteLine ( string.Empty );
        Uri
            url1 =
                LoadUrlFromFiddlerFile (
                    file1
                    , encoding
                    );
        Uri
            url2 =
                LoadUrlFromFiddlerFile (
                    file2
                    , encoding
                    );
        System.Diagnostics.Trace.WriteLine ( "url1 # " + url1 );
        System.Diagnostics.Trace.WriteLine ( "url2 # " + url2 );
        System.Diagnostics.Trace.WriteLine ( string.Empty );

        System.Diagnostics.Trace.WriteLine ( "Url 参数" );
        System.Diagnostics.Trace.WriteLine ( ShowInfoSeparate );
        System.Diagnostics.Trace.WriteLine ( string.Empty );

        // LoadUrlFromFiddlerFile can return a relative Uri when the file has no Host line.
        // ToString works for both kinds.
        Miscellaneous.Url.OutputUrlDetail ( url1.ToString () , null , "" );
        System.Diagnostics.Trace.WriteLine ( string.Empty );
        Miscellaneous.Url.OutputUrlDetail ( url2.ToString () , null , "" );
        }


    /// <summary>
    /// Runs the four comparisons in a fixed order: URLs, body parameters, Cookie headers, then
    /// Set-Cookie headers. Each step reads the files again on its own. An exception in an earlier
    /// step stops the later ones. For example, a request with nothing after its blank line makes
    /// the parameter step throw before any cookies are shown.
    /// </summary>
    public static void
    ShowFiddlerInfo(
        string
            file1
        , string
            file2
        , Encoding
            encoding = null
        )
        {
        System.Diagnostics.Trace.WriteLine ( string.Empty );
        // Each helper reads the files with the given encoding, Encoding.Default when none is given.
        ShowFiddlerGetUrls (
            file1
            , file2
            , encoding
            );
        System.Diagnostics.Trace.WriteLine ( string.Empty );
        ShowFiddlerPostParams (
            file1
            , file2
            , encoding
            );
        System.Diagnostics.Trace.WriteLine ( string.Empty );
        ShowFiddlerPostCooKies (
            file1
            , file2
            , encoding
            );
        System.Diagnostics.Trace.WriteLine ( string.Empty );
        ShowFiddlerSetCookies (
            file1
            , file2
            , encoding
            );
        }


    /// <summary>
    /// Compares the Cookie request headers of the two files by name.
    /// </summary>
    public static void
    ShowFiddlerPostCooKies(
        string
            file1
        , string
            file2
        , Encoding
            encoding = null
        )
        {
        System.Diagnostics.Trace.WriteLine ( "比较两个文件中Post Cookies的不同" );
        System.Diagnostics.Trace.WriteLine ( ShowInfoSeparate );
        System.Diagnostics.Trace.WriteLine ( string.Empty );
        string
            cookie1 =
                LoadPostCookiesFromFiddlerFile ( file1 , encoding );
        string
            cookie2 =
                LoadPostCookiesFromFiddlerFile ( file2 , encoding );

        ShowCompareCookiesKey (
            cookie1
            , cookie2
            );
        }


    /// <summary>
    /// Passes the first body line of each file as query-style text to Url.ShowCompareUrlQuery. A
    /// file without a body line throws before anything is compared.
    /// </summary>
    public static void
    ShowFiddlerPostParams(
        string
            file1
        , string
            file2
        , Encoding
            encoding = null
        )
        {
        System.Diagnostics.Trace.WriteLine ( "比较两个文件中Post 参数的不同" );
        System.Diagnostics.Trace.WriteLine ( ShowInfoSeparate );
        System.Diagnostics.Trace.WriteLine ( string.Empty );

        string
            p1 =
                LoadPostParamsFromFiddlerFile ( file1 , encoding );

        string
            p2 =
                LoadPostParamsFromFiddlerFile ( file2 , encoding );


        Url.ShowCompareUrlQuery (
            p1
            , p2
            );
        }


    /// <summary>
    /// Compares the Set-Cookie headers of the two files. The attributes are removed first, so only
    /// cookie names and values are compared.
    /// </summary>
    public static void
    ShowFiddlerSetCookies(
        string
            file1
        , string
            file2
        , Encoding
            encoding = null
        )
        {
        System.Diagnostics.Trace.WriteLine ( "比较两个文件中Set Cookies的不同" );
        System.Diagnostics.Trace.WriteLine ( ShowInfoSeparate );
        System.Diagnostics.Trace.WriteLine ( string.Empty );
        string
            cookie1 =
                LoadSetCookiesFromFiddlerFile ( file1 , encoding );
        string
            cookie2 =
                LoadSetCookiesFromFiddlerFile ( file2 , encoding );


        ShowCompareCookiesKey (
            cookie1
            , cookie2
            );
        }


    /// <summary>
    /// Parses a ';'-separated string into a dictionary with case-insensitive names. Whitespace-only
    /// parts and parts with an empty name are skipped. A part with no '=' becomes a name with a
    /// null value. The first spelling of a name is kept, and a later non-empty value replaces the
    /// earlier one. Example: "a=1; A=; a=2; flag" gives {a:"2", flag:null}.
    /// </summary>
    public static Dictionary<string , string>
    SplitCookies( string
        cookies )
        {
        var
            cookieDictionary =
                new Dictionary<string , string> ( StringComparer.OrdinalIgnoreCase );
        if( string.IsNullOrEmpty ( cookies ) )
            {
            return
                cookieDictionary;
            }

        // Splitting only on ';' is why FormatCookie first changes the ';' inside expiry dates.
        foreach( string c in cookies.Split ( ';' ) )
            {
            string
                key ,
                value;
            var
                bSplited =
                    SplitCookie (
                        c.Trim ()
                        , out key
                        , out value
                        );
            if( bSplited &&
                !string.IsNullOrEmpty ( key ) )
                {
                // The first sighting adds the name even when its value is null or empty, so a
                // flag-style part like "HttpOnly" is kept as a name.
                if( !cookieDictionary.ContainsKey ( key ) )
                    {
                    cookieDictionary.Add (
                        key
                        , value
                        );
                    }

                // Only a non-empty value overwrites; an empty later value never erases an earlier
                // one.
                if( !string.IsNullOrEmpty ( value ) )
                    {
                    cookieDictionary[ key ] =
                        value;
                    }
                }
            }

        return cookieDictionary;
        }


    /// <summary>
    /// Prints five sections: every pair of the first dictionary, every pair of the second, the
    /// shared names with both values, the names only in the second, then the names only in the
    /// first. Names are checked against the dictionary's own comparer, which is case-insensitive
    /// when it comes from SplitCookies.
    /// </summary>
    internal static void
    ShowCompareDictionary(
        IDictionary<string , string>
            cookieDic1
        , IDictionary<string , string>
            cookieDic2
        )
        {
        System.Diagnostics.Trace.WriteLine ( "值1中的值：" );
        OutputCookieInfos ( cookieDic1 );

        System.Diagnostics.Trace.WriteLine ( string.Empty );
        System.Diagnostics.Trace.WriteLine ( "值2中的值：" );
        OutputCookieInfos ( cookieDic2 );

        System.Diagnostics.Trace.WriteLine ( string.Empty );
        System.Diagnostics.Trace.WriteLine ( "都存在的值：" );
        OutputSameCookieInfo (
            cookieDic1
            , cookieDic2
            );

        System.Diagnostics.Trace.WriteLine ( string.Empty );
        System.Diagnostics.Trace.WriteLine ( "值1中不存在的值：" );
        // The arguments are swapped here: the second dictionary is scanned against the first,
        // giving the names missing from value 1.
        OutputDifferentCookieInfo (
            cookieDic2
            , cookieDic1
            );

        System.Diagnostics.Trace.WriteLine ( string.Empty );
        System.Diagnostics.Trace.WriteLine ( "值2中不存在的值：" );
        OutputDifferentCookieInfo (
            cookieDic1
            , cookieDic2
            );
        System.Diagnostics.Trace.WriteLine ( string.Empty );
        }


    private static string
    LoadPostParamsFromFiddlerFile(
        string
            filePath
        , Encoding
            encoding = null
        )
        {
        encoding =
            encoding ??
            Encoding.Default;
        string[] lines =
            File.ReadAllLines (
                filePath
                , encoding
                );
        int
            firstInvalidLine =
                Array.FindIndex (
                    lines
                    , line => line.Length == 0
                    );
        if( firstInvalidLine == -1 )
            {
            throw new ApplicationException ( "没有找到参数行" );
            }

        int
            paramLine =
                firstInvalidLine + 1;
        if( ( paramLine + 1 ) > lines.Length )
            {
            throw new ApplicationException ( "参数行不存在" );
            }

        return
            lines[ paramLine ];
        }


    /// <summary>
    /// Finds the first line that starts with "POST " or "GET " followed by " HTTP/", in any letter
    /// case, and takes the text between them as the URL. Other request methods do not match. The
    /// file is read again here and a second time for the Host lookup.
    /// </summary>
    private static Uri
    LoadUrlFromFiddlerFile(
        string
            filePath
        , Encoding
            encoding = null
        )
        {
        const string
            pattern =
                @"^((POST)|(GET)) (?<url>.*?) HTTP/";
        const RegexOptions
            options =
                RegexOptions.IgnoreCase;
        var
            urlReg =
                new Regex ( pattern , options );
        encoding =
            encoding ??
            Encoding.Default;
        const string
            keyName =
                "host";
        string
            getUrlLine =
                Array.Find (
                    File.ReadAllLines (
                        filePath
                        , encoding
                        )
                    , urlReg.IsMatch
                    );
        // When no line matches, Array.Find returns null, and Match then throws on the null input.
        string
            getUrl =
                urlReg.Match ( getUrlLine ).Groups[ "url" ].Value;
        // An absolute request URL is used as it stands. Otherwise the Host header (with any port)
        // is joined with the path and query, and the result always uses http.
        if( Uri.IsWellFormedUriString ( getUrl , UriKind.Absolute ) )
            {
            return new Uri ( getUrl , UriKind.Absolute );
            }

        string
            hostValue =
                LoadValueFromFiddlerFile (
                    keyName
                    , filePath
                    , encoding
                    );
        // With no Host header the path is returned as a relative Uri, since no host is known.
        if( string.IsNullOrEmpty ( hostValue ) )
            {
            return new Uri (
                getUrl
                , UriKind.Relative
                );
            }
        var
            uriBuilder =
                new UriBuilder ( Uri.UriSchemeHttp + Uri.SchemeDelimiter + hostValue + getUrl );

        return uriBuilder.Uri;
        }


    /// <summary>
    /// Scans every non-empty line of the file, including body lines, for "name: value" entries
    /// whose trimmed name matches without regard to case. It returns all the matching values,
    /// trimmed and joined by ';', or an empty string when none match.
    /// </summary>
    private static string
    LoadValueFromFiddlerFile(
        string
            keyName
        , string
            filePath
        , Encoding
            encoding = null
        )
        {
        var
            values =
                new List<string> ();
        encoding =
            encoding ??
            Encoding.Default;
        foreach( string line in
            File.ReadAllLines (
                filePath
                , encoding
                ) )
            {
            if( !string.IsNullOrEmpty ( line ) )
                {
                // Only the first ':' splits the line, so values that hold a ':' stay whole.
                // Example: "Host: h:8080" gives the value "h:8080".
                string[]
                    infos =
                        line.Split (
                            new[] { ':' }
                            , 2
                            );
                if( infos.Length == 2 &&
                    string.Compare (
                        infos[ 0 ].Trim ()
                        , keyName
                        , StringComparison.OrdinalIgnoreCase
                        ) == 0 )
                    {
                    values.Add (
                        infos[ 1 ].Trim ()
                        );
                    }
                }
            }

        return string.Join ( ";" , values.ToArray () );
        }


    private static void
    OutputCookieInfo(
        string
            key
        , string
            cookie
        , string
            format = null
        )
        {
        // The default format right-aligns the name in 16 columns. Example: "sid" and "abc" print
        // as 13 spaces followed by "sid * abc". A null value prints as nothing after the '*'.
        format =
            format ??
            "{0,16} * {1}";
        System.Diagnostics.Trace.WriteLine ( string.Format (
            format
            , key
            , cookie
            ) );
        }


    internal static void
    OutputCookieInfos(
        string
            cookies
        )
        {
        // The string is split without FormatCookie, so attribute pairs are listed along with the
        // cookies.
        OutputCookieInfos ( SplitCookies ( cookies ) );
        }


    private static void
    OutputCookieInfos(
        IEnumerable<KeyValuePair<string , string>>
            cookies
        , string
            format = null
        )
        {
        foreach( KeyValuePair<string , string> kv in cookies )
            {
            string
                key =
                    kv.Key;
            string
                value =
                    kv.Value;
            OutputCookieInfo (
                key
                , value
                , format
                );
            }
        }


    /// <summary>
    /// Prints the pairs of the first argument whose names the second does not contain. The
    /// containment test uses the second dictionary's comparer.
    /// </summary>
    private static void
    OutputDifferentCookieInfo(
        IEnumerable<KeyValuePair<string , string>>
            cookies
        , IDictionary<string , string>
            standardCookies
        , string
            format = null
        )
        {
        foreach( KeyValuePair<string , string> kv in
            cookies )
            {
            string
                key =
                    kv.Key;
            if( !standardCookies.ContainsKey ( key ) )
                {
                OutputCookieInfo (
                    key
                    , kv.Value
                    , format
                    );
                }
            }
        }


    /// <summary>
    /// For each shared name, two lines are printed under the first dictionary's spelling of the
    /// name: its value from the first dictionary, then its value from the second.
    /// </summary>
    private static void
    OutputSameCookieInfo(
        IEnumerable<KeyValuePair<string , string>>
            cookies1
        , IDictionary<string , string>
            cookies2
        , string
            format = null
        )
        {
        foreach( KeyValuePair<string , string> kv in
            cookies1 )
            {
            string
                key =
                    kv.Key;
            if( cookies2.ContainsKey ( key ) )
                {
                string
                    value =
                        kv.Value ,
                    value2 =
                        cookies2[ key ];
                OutputCookieInfo (
                    key
                    , value
                    , format
                    );
                OutputCookieInfo (
                    key
                    , value2
                    , format
                    );
                }
            }
        }


    /// <summary>
    /// Splits one cookie part at its first '=' only, so "k=a=b" gives name "k" and value "a=b".
    /// Without '=' the whole trimmed text is the name and the value stays null. It returns false
    /// only for null or empty input. A part starting with '=' returns true with an empty name,
    /// which SplitCookies then drops.
    /// </summary>
    private static bool
    SplitCookie(
        string
            cookie
        , out string
              key
        , out string
              value
        )
        {
        key =
            null;
        value =
            null;
        if( string.IsNullOrEmpty ( cookie ) )
            {
            return false;
            }

        int
            index =
                cookie.IndexOf ( '=' );
        if( index == -1 )
            {
            key =
                cookie.Trim ();
            }
        else
            {
            key =
                cookie.Substring (
                    0
                    , index
                    ).Trim ();
            value =
                cookie.Substring (
                    index + 1
                    ).Trim ();
            }

        return

            true;
        }


    /// <summary>
    /// Merges a sample Set-Cookie string that uses the "expires=Day;date" form into an empty cookie
    /// string, and writes the result to the console. Only the sample's two cookie pairs should
    /// remain, joined by ';', since the dates stay whole and the attributes are removed.
    /// </summary>
    internal static void
    Test()
        {
        string
            oldCookie =
                string.Empty;

        string newCookie = CombinCookies (
            @"PREF=ID=e66ba9da2b8fe3a9:FF=0:TM=1422526607:LM=1422526607:S=zvOkW7ZiQ-sX8p7R; expires=Sat;28-Jan-2017 10:16:47 GMT; path=/; domain=.google.com.mx;NID=67=kxrCoYT7CK8znhZXX8KBs3FkMzi_gba2czNn-vR_XjKSdZmKJ4Z3MOtF2v2aFx3YYLvrVZ1f9vLaBjTuvi21YrOwF0-vWmB8JztldkI0zD9DW-3hR_7V7g77iy0KAtn6; expires=Fri;31-Jul-2015 10:16:47 GMT; path=/; domain=.google.com.mx; HttpOnly"
            , oldCookie );

        Console.WriteLine ( "new cookies" );
        Console.WriteLine ( newCookie );
        }
    }
    }
