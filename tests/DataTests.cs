/*
 * Checks the game's data against its resources. For both locales, every question of every type
 * must have one word, or two when it is not one-line. Each word must have at least three letters,
 * all from that locale's alphabet text, and the words together must have at most 20 letters. Each
 * question's picture, checked on the first pass only, must decode. Both language folders must hold
 * the same keys, and every sprite named by the catalogues and the wheel must load under its own
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DataTests : TestBase
{
	[Fact]
	public void EveryQuestionHasItsPictureAndAnAnswerInBothLanguages()
	{
		var locales = new List<string>();
		// The loop's increment switches the locale after each pass, so pass 0 reads the starting
		// locale and pass 1 the next one; the assertion after the loop requires that these two are
		// en and ru.
		for (int i = 0; i < 2; i++, LocaleHelper.SwitchToNextLocale())
		{
			locales.Add(LocaleHelper.GetCurrentLocale());
			string alphabet = TextHelper.GetText("alphabet");
			foreach (QuestionType type in Enum.GetValues(typeof(QuestionType)))
			{
				Assert.NotEmpty(QuestionsContainer.GetLevels(type));
				foreach (var question in QuestionsContainer.GetLevels(type))
				{
					var words = TextHelper.GetText(question.Words).Split(Constants.WordSplitChars);
					string where = locales[i] + " " + question.Name + ": " + string.Join("|", words);
					// For example, a two-line question whose text splits into one word fails here,
					// and the message names the locale, the question and its words joined by "|".
					Assert.True(words.Length == (question.IsOneLine() ? 1 : 2), where);
					Assert.True(words.All(word => word.Length >= 3 && word.All(alphabet.Contains)), where);
					Assert.True(words.Sum(word => word.Length) <= 20, where);
					if (i == 0)
						AssertPicture(question);
				}
			}
		}

		// Sorting the list lets the check pass whichever locale was active first.
		Assert.Equal(new[] { "en", "ru" }, locales.OrderBy(l => l));
	}

	[Fact]
	public void BothLanguagesHoldTheSameKeys()
	{
		var en = Load("en").Keys.ToList();
		var ru = Load("ru").Keys.ToList();

		Assert.NotEmpty(en);
		// Checking Except in both directions finds keys that only one language has; a key repeated
		// inside one language does not count.
		Assert.Empty(en.Except(ru));
		Assert.Empty(ru.Except(en));
	}

	[Fact]
	public void EveryCataloguePictureLoads()
	{
		var names = UpgradesContainer.GetUpgrades().Select(u => "ui/upgrades/" + u.SpriteName)
			.Concat(HintContainer.GetHints().Select(h => "ui/hints/" + h.SpriteName))
			.Concat(PurchasesContainer.GetPurchases().Select(p => "ui/purchases/" + p.SpriteName))
			.Concat(WheelPrizeContainer.GetPrizeDatas().Select(p => p.SpriteName)).ToList();
		// The wheel's other prizes: the gold lens bought, Premium on.
		UpgradesHelper.SetUpgradePurchased(Get(UpgradeType.LensTier3), true);
		VipPremHelper.SetPremActive(true);
		names.AddRange(WheelPrizeContainer.GetPrizeDatas().Select(p => p.SpriteName));
		names.Add("ui/result_smiles/smile_funny");

		// Each name must load as a Sprite whose name is the last segment of its path; a missing
		// file gives null, which fails the equality.
		Assert.All(names.Distinct(), n => Assert.Equal(n.Split('/').Last(), Resources.Load<Sprite>(n)?.name));
	}

	// As the game scene shows it: the picture is decoded from its JPEG bytes.
	private static void AssertPicture(Question question)
	{
		var image = new GameObject("img_question").AddComponent<Image>();
		new QuestionImageController(null, null, null, image, new GameObject("img_shape").AddComponent<Image>(), question);
		// A width above 2 separates a decoded picture from a texture that is still at the 2 by 2
		// size it was created with.
		Assert.True(image.sprite.texture.width > 2, question.SpriteName + " is no image");
	}

	// As TextHelper reads a language: every text asset under its folder.
	private static Dictionary<string, string> Load(string locale)
	{
		var table = new Dictionary<string, string>();
		// Loads every text asset found under the locale's folder into one table.
		foreach (TextAsset asset in Resources.LoadAll("languages/" + locale))
			PropertiesUtils.Load(table, new MemoryStream(asset.bytes));
		return table;
	}
}
