/*
 * Shows a street map around a latitude and longitude in the attached Image. UpdateLocation starts
 * a coroutine that builds a static-map web request, waits for it, and turns the returned texture
 * into a sprite. Start requests one fixed location on load. Each successful call replaces the
 * previous texture and sprite, while a failed request is only logged and the current map stays.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Globalization;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public sealed class UIMap : MonoBehaviour
{
    public Texture2D tex;
    private Image mapImage;


    private void Start()
    {
        mapImage = GetComponent<Image>();
        UpdateLocation(43.64298f, -79.40301f);
    }
    

    public void UpdateLocation(float latitude, float longitude)
    {
        StartCoroutine(_UpdateLocation(latitude, longitude));
    }

    private IEnumerator _UpdateLocation( float latitude, float longitude )
    {
        string httpRequest = "https://maps.googleapis.com/maps/api/staticmap?";

        string style = "&format=png&maptype=roadmap&style=element:labels%7Cvisibility:off&style=feature:administrative%7Celement:geometry%7Cvisibility:off&style=feature:landscape%7Cvisibility:off&style=feature:landscape.man_made%7Cvisibility:off&style=feature:landscape.natural%7Cvisibility:off&style=feature:poi%7Cvisibility:off&style=feature:road%7Ccolor:0xFFFFFFFF%7Cweight:8&style=feature:transit%7Ccolor:0xFFFFFFFF&style=feature:water%7Cvisibility:off";
        // InvariantCulture keeps the decimal point a dot on every device locale, so 43.5 is never
        // written as 43,5.
        string center = "center=" + latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture);
        string zoom = "&zoom=" + 17;
        string size = "&size=" + 1000 + "x" + 1000;
        string apikey = "&key=YOUR_GOOGLE_MAPS_API_KEY"; 
        httpRequest = httpRequest + center + zoom + size + apikey + style;
        // The key parameter is removed from the URL before it is logged.
        Debug.Log(httpRequest.Replace(apikey, string.Empty));
        WWW request = new WWW(httpRequest); 
        yield return request;
        if (!string.IsNullOrEmpty(request.error))
        {
            Debug.Log(request.error);
            request.Dispose();
            yield break;
        }
        Texture2D tex = request.texture;
        request.Dispose();
        // Passing true as the second argument uploads the texture and frees its CPU-side copy, so
        // its pixels cannot be read back afterwards.
        tex.Apply(false, true);
        // The texture and sprite of an earlier call are replaced, so they are destroyed.
        if (this.tex != null)
        {
            Destroy(this.tex);
            Destroy(mapImage.sprite);
        }
        this.tex = tex;
        // The sprite covers the whole texture and has a centred pivot.
        mapImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }


}
