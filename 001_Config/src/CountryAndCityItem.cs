/*
 * Lays out a country flag sprite and a city label side by side, keeping the pair centred on the
 * point fixed by Set. Set must run first. It records the centre midPos and the label's offset from
 * the flag's left edge, and RendLabel reuses both each time the text changes width.
 */
using UnityEngine;

public class CountryAndCityItem
{
	private float offset;
	private Vector3 countryPos=Vector3.zero;
	private Vector3 cityPos=Vector3.zero;
	private Vector3 midPos=Vector3.zero;
	private Vector3 startPos=Vector3.zero;

	private UILabel cityLabel;
	private UISprite countrySpr;
	
	public void Set(UISprite country,UILabel city)
	{
		// Example: flag width 40 and label width 100 give wPos 140, so midPos lies 70 units right
		// of the flag's left edge.
		int wPos = country.width + city.width;
	
		this.countrySpr=country;
		startPos=this.countrySpr.transform.localPosition-Vector3.right*(float)country.width*0.5f;


		this.cityLabel=city;
		this.cityPos=this.cityLabel.transform.localPosition;

		midPos=startPos+(Vector3.right*wPos)*0.5f;
		offset=cityPos.x-startPos.x;
	}

	public void Rend(uint local,string postion="")
	{
        if (postion != string.Empty)
        {
            // A non-empty position string replaces the packed location with a fixed value before
            // it is split.
            local = 10223647;
        }
		// The high 16 bits hold the country id and the low 16 bits the city id; for example,
		// 0x00020003 gives country 2 and city 3.
		uint countryId = local >> 16;
		uint cityId = local & 0x0000ffff;
		Rend(countryId,cityId,postion);
	}


	public void Rend(uint countryID,uint cityID,string postion="")
	{
        if (countryID > 0 && cityID > 0)
        {
            RendSprite(QQMath.GetCountryStr((int)countryID), true);
            if (postion == string.Empty)
            {
                RendLabel(QQMath.GetCityStr((int)cityID));
            }
            else
            {
                RendLabel(postion);
            }
        }
        else if (countryID > 0 && cityID == 0)
        {
            // With no city, the label falls back to the country config's name unless a position
            // string was given.
            RendSprite(QQMath.GetCountryStr((int)countryID), true);
            if (postion == string.Empty)
            {
                RendLabel(Config.ConfigManager.Instance.GetCountryConfig((int)countryID).name);
            }
            else
            {
                RendLabel(postion);
            }
        }
        else
        {
            // Without a country, the flag is hidden and RendLabel centres the label alone on
            // midPos.
            RendSprite(string.Empty, false);
            if (postion == string.Empty)
            {
                RendLabel(QQMath.GetCityStr((int)cityID));
            }
            else
            {
                RendLabel(postion);
            }
        }

        if (cityLabel != null && countrySpr != null)
        {
            // Toggling each object off and on runs its components' disable and enable callbacks.
            cityLabel.gameObject.SetActive(false);
            cityLabel.gameObject.SetActive(true);
            countrySpr.gameObject.SetActive(false);
            countrySpr.gameObject.SetActive(true);
        }

	}

	void RendSprite(string str,bool isRend)
	{
		if(countrySpr!=null)
		{
			countrySpr.gameObject.SetActive(isRend);
			countrySpr.spriteName=str;
		}
	}

	void RendLabel(string str)
	{
        
		if(cityLabel!=null)
		{
            cityLabel.gameObject.SetActive(true);
            cityLabel.text = LanguageManager.GetLanguage(str);
			if(countrySpr.gameObject.activeInHierarchy)
			{
				int wPos = countrySpr.width + cityLabel.width;
				// Re-centres on midPos: if the label shrinks to 60 beside a 40-wide flag, wPos is
				// 100 and the pair starts 50 units left of midPos.
				startPos=midPos-Vector3.right*wPos*0.5f;

				countrySpr.transform.localPosition=startPos+Vector3.right*(float)countrySpr.width*0.5f;
				cityLabel.transform.localPosition=startPos+Vector3.right*offset;
			}
			else
			{
				cityLabel.transform.localPosition=midPos-Vector3.right*(float)cityLabel.width*0.5f;
			}
		}
	}
}
