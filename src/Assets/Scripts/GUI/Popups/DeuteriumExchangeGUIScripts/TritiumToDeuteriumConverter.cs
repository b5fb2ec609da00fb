/*
 * Popup that lets the player pick an amount of tritium to convert into deuterium and sends the
 * conversion to the server. OnEnable reads the exchange factor and the current stocks. The
 * plus/minus control, the text input and the slider all write to _tritiumToSell, keep it within
 * 0.._tritiumStock and call UpdateView, which refreshes the labels, input and slider from that one
 * value. The OK button sends the request and closes the popup at once, and the player's local
 * counts change only later, when a response without an error arrives.
 */
using System;
using UnityEngine;
using AstroLords.Player;
using Assets.Scripts.AstroLords.Net;

namespace Assets.Scripts.GUI.Popups.DeuteriumExchangeGUIScripts
{
	public class TritiumToDeuteriumConverter: MonoBehaviour
	{
		[SerializeField] private UIEventListener _closeButton;
		[SerializeField] private UIEventListener _okButton;
		
		[SerializeField] private UILabel _tritiumStockLabel;
		[SerializeField] private UILabel _deuteriumStockLabel;
		
		[SerializeField] private UILabel _tritiumToSellLabel;
		[SerializeField] private UILabel _deuteriumToBuyLabel;

        [SerializeField] private UILabel _tritiumToDeuteriumRateLabel;

        [SerializeField] private UIInput _inputText;
        [SerializeField] private UISlider _slider;

        [SerializeField] private PlusMinusBehaviourWithAcceleration _plusMinus;
		
		/// <summary>
		/// Tritium owned when the popup was opened; the upper bound for every amount the player can
		/// select.
		/// </summary>
		private int _tritiumStock;
        private int _tritiumToSell;
        /// <summary>
        /// Deuterium gained per unit of tritium, as returned by GetFactor; it is read again on each
        /// enable.
        /// </summary>
        private float _rate = -1;

		#region mono
        private void Awake()
        {
            // Plus and minus presses arrive as a step size and move the selection by that much.
            _plusMinus.Subscribe(PlusSliderPosition, MinusSliderPosition, null);
        }

		private void Start()
		{
			_closeButton.onClick += ClosePopup;
		    _okButton.onClick += OnOkButtonClick;
		}
		
		private void OnEnable()
		{
            // Each opening starts from zero selected, so an earlier choice does not carry over.
            _tritiumToSell = 0;

		    _rate = ConfigCurrencyExchange.Instance.GetFactor(EntityType.Tritium, EntityType.Deuterium);

		    _tritiumStock = PlayerModel.CurrPlayer.EntitiesCount(EntityType.Tritium);

			if (_tritiumStockLabel != null)
			{
				_tritiumStockLabel.text = _tritiumStock.ToString();
			}

			if (_deuteriumStockLabel != null)
			{
                _deuteriumStockLabel.text = PlayerModel.CurrPlayer.EntitiesCount(EntityType.Deuterium).ToString();
			}

		    int from;
		    int to;

		    ConfigCurrencyExchange.Instance.GetRate(EntityType.Tritium, EntityType.Deuterium, out from, out to);
            _tritiumToDeuteriumRateLabel.text = string.Format("{0} : {1}", from, to);
		    // One slider step per whole unit from 0 to the stock, e.g. a stock of 10 gives 11
		    // positions: 0, 0.1, ... 1.
		    _slider.numberOfSteps = _tritiumStock+1;
            UpdateView();
		}
		
		private void Update()
		{
		}
		#endregion
		
        private void UpdateView()
		{
		    _tritiumToSellLabel.text = _tritiumToSell.ToString();
            int boughtDeuterium = GetBoughtDeuterium(_tritiumToSell);
			_deuteriumToBuyLabel.text = boughtDeuterium.ToString();

			if (_tritiumStockLabel != null)
			{
                // The stock labels show what the player would have after the trade, not the
                // current totals.
                _tritiumStockLabel.text = (_tritiumStock - _tritiumToSell).ToString();
			}
			
			if (_deuteriumStockLabel != null)
			{
                _deuteriumStockLabel.text = (PlayerModel.CurrPlayer.EntitiesCount(EntityType.Deuterium) + boughtDeuterium).ToString();
			}

		    if (_inputText != null)
		    {
		        _inputText.text = _tritiumToSellLabel.text;
		    }

		    UpdateSlider();
		}

        /// <summary>
        /// Rounds down, so fractional deuterium is dropped: with a factor of 0.5, selling 7 tritium
        /// gives floor(3.5) = 3.
        /// </summary>
        private int GetBoughtDeuterium(int tritiumToSell)
        {
            return Mathf.FloorToInt(tritiumToSell * _rate);
        }
		
		private void ClosePopup(GameObject go)
		{
			PopUpController.Instance.closePopup();
		}

        public void OnOkButtonClick(GameObject go)
        {
            // Re-reads the text field first, so a typed amount that was not yet submitted is still
            // used.
            if (_inputText != null)
            {
                OnTritiumInput(_inputText.text);
            }

            // Copied into a local so the response handler credits exactly the amount sent, even if
            // the selection changes before the reply.
            int tritiumToSell = _tritiumToSell;
            NetworkCommandsProcessor.Instance.SendConverTritiumToDeuterium(tritiumToSell, (Astrolords.Datatypes.CommandData response, Astrolords.Datatypes.CommandData request) =>
            {
                OnConvertResponse(response, tritiumToSell);
            });

		    ClosePopup(null);
        }

        private void OnConvertResponse(Astrolords.Datatypes.CommandData response, int tritium)
        {
            if (NetworkCommandsProcessor.ShowErrorIfExists(response))
            {
                return;
            }

            // Applied only after a response without an error, mirroring the trade in the local
            // player model; the deuterium is recomputed with the current factor.
            PlayerModel.CurrPlayer.SubtractFromEntitiesCount(EntityType.Tritium, tritium);
            PlayerModel.CurrPlayer.AddToEntitiesCount(EntityType.Deuterium, GetBoughtDeuterium(tritium));
        }

        private void UpdateSlider()
        {
            
            if (_tritiumStock >0)
            {
                // Maps the amount to 0..1, e.g. 3 of 10 gives 0.3; with no stock the slider stays
                // at 0.
                _slider.sliderValue = (float)_tritiumToSell / _tritiumStock;
            }
            else
            {
                _slider.sliderValue = 0f;
            }
        }

	    private void PlusSliderPosition(int delta)
	    {
            // With no stock there is nothing to select, so presses are ignored.
            if (_tritiumStock == 0)
            {
                return;
            }

            _tritiumToSell += delta;
            _tritiumToSell = Mathf.Clamp(_tritiumToSell, 0, _tritiumStock);
	        UpdateView();
	    }

        private void MinusSliderPosition(int delta)
        {
            if (_tritiumStock == 0)
            {
                return;
            }

            _tritiumToSell -= delta;
            _tritiumToSell = Mathf.Clamp(_tritiumToSell, 0, _tritiumStock);

            UpdateView();
        }

        private void OnSubmit(string inputString)
        {
            OnTritiumInput(inputString);
        }

        public void OnInputKeyPressed()
        {
            OnTritiumInput(_inputText.text);
        }

        private void OnTritiumInput(string inputString)
        {
            int result = 0;

            // Text that is not an integer is ignored and leaves the selection unchanged.
            if (!int.TryParse(inputString, out result))
            {
                return;
            }

            int tritiumToSell = 0;

            // Out-of-range input is clamped, e.g. with a stock of 50 an entry of 80 becomes 50 and
            // -5 becomes 0.
            if (result > _tritiumStock)
            {
                tritiumToSell = _tritiumStock;
            }
            else if (result < 0)
            {
                tritiumToSell = 0;
            }
            else
            {
                tritiumToSell = result;
            }
            _tritiumToSell = tritiumToSell;
            UpdateView();
        }

        private void OnTritiumConverterSliderChanged(float value)
        {
            // Converts the slider fraction back to units: value / (1 / stock) equals value *
            // stock, so 0.3 with a stock of 10 rounds to 3.
            _tritiumToSell = Mathf.RoundToInt(value / (1f / _tritiumStock));

            UpdateView();
        }

		/// <summary>
		/// Opens this popup through the shared popup controller.
		/// </summary>
		public static void Show()
		{
			PopUpController.Instance.showPopup<TritiumToDeuteriumConverter>();
		}
	}
}
