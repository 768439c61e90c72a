/*
 * Builds a page slider by hand from its own card, page, slider and item classes, adds eleven
 * cards, and checks paging, filtering, item placement and page turns. Cards are drawn from a pool
 * whose prefab carries a CardItem of 100 by 50, each page holds a 2 by 2 grid, and the slider's
 * filter hides every card whose number is a multiple of ten.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The pooled page slider, with cards of its own kind: items fill the pages, only the current page holds cards.
	/// </summary>
	public class GUI3DPageSliderTests : GameTest
	{
		public class Card : IComparable
		{
			public int Number;
			/// <summary>
			/// Cards are ordered by Number.
			/// </summary>
			public int CompareTo(object other) { return Number.CompareTo(((Card)other).Number); }
		}

		public class CardPage : GUI3DPooledPage<Card, CardPage> { }

		public class CardSlider : GUI3DPooledPageSlider<Card, CardPage>
		{
			protected override bool CustomFilterVisibility(Card card) { return card.Number % 10 != 0; }
		}

		public class CardItem : GUI3DPooledPageSliderItem<Card, CardPage>
		{
			public int Refreshed;
			/// <summary>
			/// Counts refreshes, so the test can see that an item shown on a turned page was
			/// refreshed.
			/// </summary>
			public override void Refresh() { Refreshed++; }
		}

		[Fact]
		public void ItemsFillThePagesAndOnlyTheCurrentPageHoldsCards()
		{
			GameObject prefab = Resources.RegisterPrefab("Cards/Card", card =>
			{
				card.AddComponent<CardItem>().ObjectSize = new Vector2(100, 50);
				card.AddComponent<PoolGameObject>();
			});
			GameObject gui = new GameObject("Shop");
			// The GUI is wired while inactive and switched on only once the pool and the page are
			// set.
			gui.SetActive(false);
			gui.AddComponent<GUI3D>();
			GameObject sliderObject = new GameObject("Slider");
			sliderObject.transform.parent = gui.transform;
			CardSlider slider = sliderObject.AddComponent<CardSlider>();
			slider.ItemsPool = sliderObject.AddComponent<Pool>();
			slider.ItemsPool.prefab = prefab;
			GameObject pageObject = new GameObject("Page");
			pageObject.transform.parent = sliderObject.transform;
			CardPage page = pageObject.AddComponent<CardPage>();
			page.ItemsCountPerWidth = 2;
			page.ItemsCountPerHeight = 2;
			gui.SetActive(true);
			int refreshes = 0, turns = 0;
			slider.RefreshEvent += evt => refreshes++;
			slider.PageChangeEvent += evt => turns++;

			Card[] cards = new Card[11];
			for (int i = 0; i < cards.Length; i++)
			{
				cards[i] = new Card { Number = i };
				slider.AddItem(cards[i]);
			}
			slider.Refresh();

			// 0 and 10 are filtered out: 9 cards, 4 to a page.
			Assert.Equal(3, slider.PagesCount);
			Assert.Equal(1, refreshes);
			Assert.True(slider.IsFirstPage());
			// A filtered card has page -1. Cards 1 to 9 fill the pages in order, counting from 0:
			// card 5, the fifth card shown, is on page 1, and card 9 is on page 2.
			Assert.Equal(-1, slider.GetItemPageNumber(cards[0]));
			Assert.Equal(1, slider.GetItemPageNumber(cards[5]));
			Assert.Equal(2, slider.GetItemPageNumber(cards[9]));
			Assert.NotNull(slider.GetItemGuiObject(cards[1]));
			// Only the current page's items have GUI objects, so card 5 has none, and exactly four
			// CardItems exist.
			Assert.Null(slider.GetItemGuiObject(cards[5]));
			Assert.Equal(4, gui.GetComponentsInChildren<CardItem>().Length);
			// A 2 x 2 grid of 100 x 50 cards with 5 between columns, centred on the page.
			Assert.Equal(new Vector3(-52.5f, 25f, -1f), slider.GetItemGuiObject(cards[1]).transform.localPosition);

			// Setting CurrentPage fires PageChangeEvent once and swaps the page's cards: card 1
			// loses its object, and card 9 gets one bound to it.
			slider.CurrentPage = 2;
			Assert.True(slider.IsLastPage());
			Assert.Equal(1, turns);
			Assert.Null(slider.GetItemGuiObject(cards[1]));
			CardItem last = (CardItem)slider.GetItemGuiObject(cards[9]);
			Assert.Same(cards[9], last.Item);
			Assert.True(last.Refreshed > 0);
			Assert.Single(gui.GetComponentsInChildren<CardItem>());

			// A page past the last one is not taken: the page stays 2 and no turn is counted.
			slider.CurrentPage = 5;
			Assert.Equal(2, slider.CurrentPage);
			Assert.Equal(1, turns);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
