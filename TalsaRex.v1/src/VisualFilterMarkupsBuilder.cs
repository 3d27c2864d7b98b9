/*
 * Turns note markup records into one DTO of indexed visual filter markups, text ranges, pens and
 * border styles. A caller builds a VisualFilterMarkupsBuilder, calls AddMarkup once per note span,
 * then calls ToDto. Each note style becomes a highlight markup, plus an optional clickable
 * indicator image. The highlight comes from built-in colour effects, underlines, or XML resource
 * markup taken from a system table, a custom style provider or a fallback. Markups, border styles
 * and pens are appended to lists and referred to by list index. Content-keyed dictionaries let
 * equal entries be stored once and reused across notes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Torbevex.NotesApi.v1;
using Libronix.DigitalLibrary;
using Libronix.DigitalLibrary.RichText;
using Libronix.RichText;
using Libronix.Utility;
using TalsaRex.v1.Models.LibApi;

namespace TalsaRex.v1
{
	/// <summary>
	/// State builds up across calls and is never cleared, so one instance serves one output DTO.
	/// Within this class the lists are only appended to, so an index handed out earlier keeps
	/// pointing at the same entry.
	/// </summary>
	public class VisualFilterMarkupsBuilder
	{
		/// <summary>
		/// rangeIdentifierPrefix is joined to each note id to name a range.
		/// customStyleMarkupProvider may be null: it is only reached through a null-conditional
		/// call, and then custom styles resolve from the built-in table or the fallback XML alone.
		/// </summary>
		public VisualFilterMarkupsBuilder(string identifier, string rangeIdentifierPrefix, ICustomStyleMarkupProvider customStyleMarkupProvider)
		{
			m_identifier = identifier;
			m_rangeIdentifierPrefix = rangeIdentifierPrefix;
			m_customStyleMarkupProvider = customStyleMarkupProvider;
			// These four lists are the output. Their positions are what every index in ranges,
			// groups, border markups and border styles points at.
			m_visualFilterMarkups = new List<VisualFilterMarkupDto>();
			m_ranges = new List<RangeDto>();
			m_pens = new List<PenDto>();
			m_borderStyles = new List<BorderStyleDto>();
			// Each cache dictionary takes a content comparer from the static fields. Two separate
			// objects with equal relevant properties then hit one entry instead of each appending
			// a duplicate to the output lists.
			m_noteStyleToMarkupIndex = new Dictionary<NoteStyleDto, int?>(s_styleEqualityComparer);
			m_markupToMarkupIndex = new Dictionary<VisualFilterMarkupDto, int>(s_visualFilterMarkupEqualityComparer);
			m_borderResourceMarkupToBorderStyleIndex = new Dictionary<BorderResourceMarkup, int?>(s_borderResourceMarkupEqualityComparer);
			m_borderResourceMarkupToPenIndex = new Dictionary<BorderResourceMarkup, int>(s_penBorderResourceMarkupEqualityComparer);
		}

		/// <summary>
		/// Range.Markup values index into Markups. Group markups index into Markups too, border
		/// markups index into BorderStyles, and each border style's Pen indexes into Pens. The four
		/// lists must therefore be emitted together, exactly as built. Call this after the last
		/// AddMarkup.
		/// </summary>
		public VisualFilterMarkupsDto ToDto()
		{
			return new VisualFilterMarkupsDto()
			{
				Identifier = m_identifier,
				Markups = m_visualFilterMarkups.ToReadOnlyCollection(),
				Ranges = m_ranges.ToReadOnlyCollection(),
				Pens = m_pens.ToReadOnlyCollection(),
				BorderStyles = m_borderStyles.ToReadOnlyCollection(),
			};
		}

		/// <summary>
		/// Adds at most one range per call, and that range names a single markup index. With only
		/// an indicator or only a highlight, the range points straight at that markup. With both,
		/// they are combined into a group. With neither, nothing is recorded, and the note leaves
		/// no entry in Ranges.
		/// </summary>
		public void AddMarkup(MarkupData markup)
		{
			int start = markup.Offset;
			// Offset 10 with Length 5 gives Start 10 and End 15.
			int end = markup.Offset + markup.Length;
			// Range names are prefix, colon, note id: prefix "p" with note "n1" gives "p:n1".
			string rangeIdentifier = m_rangeIdentifierPrefix + ":" + markup.NoteId;

			// Holds at most two indexes: the indicator first, then the highlight.
			List<int> markups = new List<int>();
			int? mainMarkup = null;

			// Indicator markup goes first
			VisualFilterMarkupDto indicatorMarkup = CreateIndicatorMarkup(markup.NoteId, markup.Style);
			if (indicatorMarkup != null)
			{
				markups.Add(AddMarkup(indicatorMarkup));
				// mainMarkup is the index the range will use if only one markup ends up being
				// produced.
				mainMarkup = markups[markups.Count - 1];
			}

			// Add existing markup on the end
			int? dictionaryMarkup = GetMarkupIndexOrAddMarkupForNoteStyle(markup.Style);
			if (dictionaryMarkup != null)
			{
				markups.Add(dictionaryMarkup.Value);
				// The ?? keeps the indicator as the main markup when both exist. That choice only
				// lasts if the grouping branch below is skipped, which cannot happen once both
				// indexes are present.
				mainMarkup = mainMarkup ?? dictionaryMarkup;
			}

			// Count above one means both markups exist. Each index is wrapped in its own
			// one-member group, then a group of those wrappers is appended and becomes the range
			// target. Example on an empty builder with a glow style: indicator at 0, glow at 1,
			// wrappers at 2 and 3, outer group at 4. The range gets Markup 4.
			if (markups.Count > 1)
			{
				List<int> groupMarkups = new List<int>();
				foreach (int markupIndex in markups)
				{
					VisualFilterMarkupDto markupForMarkupIndex = MarkupUtility.GetVisualFilterMarkupDto(new MarkupGroupMarkupDto()
					{
						Markups = new List<int>() { markupIndex }.AsReadOnly(),
					});
					// The wrappers and the outer group use plain AddMarkup rather than the content
					// cache. This branch therefore appends three new entries on every call, even
					// when an identical group already exists.
					groupMarkups.Add(AddMarkup(markupForMarkupIndex));
				}

				VisualFilterMarkupDto groupMarkup = MarkupUtility.GetVisualFilterMarkupDto(new MarkupGroupMarkupDto()
				{
					Markups = groupMarkups.AsReadOnly(),
				});

				mainMarkup = AddMarkup(groupMarkup);
			}

			// Null here means the style produced neither an indicator nor a highlight, so no range
			// is written.
			if (mainMarkup != null)
			{
				m_ranges.Add(new RangeDto()
				{
					Start = start,
					End = end,
					Markup = mainMarkup.Value,
					RangeIdentifier = rangeIdentifier,
				});
			}
		}

		/// <summary>
		/// Returns null unless the style has an indicator that is not Hidden and also has a colour,
		/// because the sprite name below needs both. Otherwise it builds rich text holding one
		/// image inside a link. That rich text is returned as a text-insert markup placed before
		/// the span.
		/// </summary>
		private static VisualFilterMarkupDto CreateIndicatorMarkup(string noteId, NoteStyleDto style)
		{
			if (style.Indicator == null || style.Indicator == NoteIndicator.Hidden || style.Color == null)
				return null;

			List<RichTextElement> elements = new List<RichTextElement>();

			// The edit action is limited to left-button mouse-up and touch tap, so a plain mouse
			// move over the indicator does not open the note.
			Uri editNoteUri = MelvaRixUriUtility.OnlyExecuteOnEventSources(
				MelvaRixUriUtility.EditNote(noteId),
				MelvaRixUriUtility.EventSource.MouseLeftButtonUp,
				MelvaRixUriUtility.EventSource.TapTouch
			);
			// The tooltip action is limited to mouse move. It is then merged with the edit URI, so
			// one link carries both behaviours.
			Uri noteTooltipUri = MelvaRixUriUtility.OnlyExecuteOnEventSource(
				MelvaRixUriUtility.SetNoteTooptip(noteId),
				MelvaRixUriUtility.EventSource.MouseMove
			);
			Uri combinedUri = MelvaRixUriUtility.CombineUris(editNoteUri, noteTooltipUri);

			RichTextUriLink link = new RichTextUriLink()
			{
				IsLink = true,
				Uri = combinedUri,
			};

			// The colour enum name is lower-cased for the sprite name. The indicator name gets the
			// same treatment below, so NoteColor.Yellow contributes the suffix "-yellow" after the
			// lower-cased indicator name.
			string noteColorString = style.Color.ToString().ToLowerInvariant();

			// The image element is added inside the scope opened for the link element, which
			// places the image within the link in the element list.
			using (RichTextUtility.AddScopedElement(elements, link))
			{
				elements.Add(new RichTextUriMedia()
				{
					Uri = new Uri(StringUtility.FormatInvariant("application:///Images/Spritesheets/note-indicators.g.png?spritesheet=NoteIndicators&sprite={0}-{1}", style.Indicator.ToString().ToLowerInvariant(), noteColorString)),
				});
			}

			// The elements are serialized to XML so the DTO carries plain text. Placement "before"
			// puts the indicator ahead of the marked span.
			return MarkupUtility.GetVisualFilterMarkupDto(new TextInsertMarkupDto()
			{
				RichTextXml = RichTextSerializer.Default.WriteRichTextToXml(elements),
				Placement = "before",
			});
		}

		/// <summary>
		/// Entry point for the note-style cache. The key comparer looks only at Color, Highlight
		/// and MarkupStyle, which are the only style fields GetHighlightMarkup reads, so a
		/// different Indicator does not split the cache. The value type is int?, so a style that
		/// yields no highlight can be stored as null.
		/// </summary>
		private int? GetMarkupIndexOrAddMarkupForNoteStyle(NoteStyleDto style)
		{
			return m_noteStyleToMarkupIndex.GetOrAddValue(style, DoGetMarkupIndexOrAddMarkupForNoteStyle);
		}

		/// <summary>
		/// Builds the highlight markup and interns it by content. Two different styles can still
		/// share one index when they yield equal markups. For example, two Custom styles with the
		/// same MarkupStyle but different colours produce the same markup, because Custom ignores
		/// colour.
		/// </summary>
		private int? DoGetMarkupIndexOrAddMarkupForNoteStyle(NoteStyleDto style)
		{
			VisualFilterMarkupDto highlightMarkup = GetHighlightMarkup(style);
			if (highlightMarkup != null)
				return GetMarkupIndexOrAddMarkup(highlightMarkup);

			return null;
		}

		/// <summary>
		/// On a miss, AddMarkup appends the markup and its index is stored for that content. On a
		/// hit, the earlier index comes back and nothing is appended.
		/// </summary>
		private int GetMarkupIndexOrAddMarkup(VisualFilterMarkupDto markup)
		{
			return m_markupToMarkupIndex.GetOrAddValue(markup, AddMarkup);
		}

		/// <summary>
		/// Appends with no lookup and returns the new position, which is the count minus one.
		/// Callers that want sharing go through GetMarkupIndexOrAddMarkup instead.
		/// </summary>
		private int AddMarkup(VisualFilterMarkupDto markup)
		{
			m_visualFilterMarkups.Add(markup);
			return m_visualFilterMarkups.Count - 1;
		}

		private VisualFilterMarkupDto GetHighlightMarkup(NoteStyleDto style)
		{
			// A null Highlight becomes the enum default and then passes through the same checks.
			// Numeric values that match no defined member are rejected by IsDefined, and both
			// these cases and None return null.
			NoteHighlight highlight = style.Highlight.GetValueOrDefault();
			if (!highlight.IsDefined() || highlight == NoteHighlight.None)
				return null;

			// Highlight, Glow and both underline kinds take their colour from the note, through
			// the fallback in GetBestColor32.
			if (highlight == NoteHighlight.Highlight)
				return CreateHighlightHighlightMarkup(style.Color);

			if (highlight == NoteHighlight.Glow)
				return CreateGlowHighlightMarkup(style.Color);

			if (highlight == NoteHighlight.Underline)
				return CreateUnderlineHighlightMarkup(style.Color, lineCount: 1);

			if (highlight == NoteHighlight.DoubleUnderline)
				return CreateUnderlineHighlightMarkup(style.Color, lineCount: 2);

			// Custom ignores the note colour and resolves its look from the MarkupStyle name
			// alone.
			if (highlight == NoteHighlight.Custom)
				return CreateCustomHighlightMarkup(style.MarkupStyle);

			// Any defined kind not listed above also yields no highlight.
			return null;
		}

		/// <summary>
		/// Solid highlight. The note colour, or its fallback, keeps its RGB, but its alpha is
		/// replaced by c_solidColorHighlightAlpha. The result is sent as a colour string with the
		/// leading '#' removed.
		/// </summary>
		private VisualFilterMarkupDto CreateHighlightHighlightMarkup(NoteColor? noteColor)
		{
			return MarkupUtility.GetVisualFilterMarkupDto(new TextEffectMarkupDto()
			{
				Effect = "highlight",
				Color = GetHexColor(GetBestColor32WithAlpha(noteColor, c_solidColorHighlightAlpha)),
				CornerRadius = 0,
			});
		}

		/// <summary>
		/// Glow keeps the table colour's own alpha, unlike the solid highlight, which overrides it.
		/// </summary>
		private VisualFilterMarkupDto CreateGlowHighlightMarkup(NoteColor? noteColor)
		{
			return MarkupUtility.GetVisualFilterMarkupDto(new TextEffectMarkupDto()
			{
				Effect = "glow",
				Color = GetBestHexColor(noteColor),
				CornerRadius = 0,
			});
		}

		/// <summary>
		/// Routes through GetBorderMarkup, so the border style and pen are stored once and shared
		/// with any other border that has the same settings. With a lineCount of 1 versus 2 in the
		/// same colour, the border styles differ but the pen is shared.
		/// </summary>
		private VisualFilterMarkupDto CreateUnderlineHighlightMarkup(NoteColor? noteColor, int lineCount)
		{
			return GetBorderMarkup(new BorderResourceMarkup()
			{
				BorderStyle = BorderStyle.Normal,
				BorderWidth = 1,
				Color = GetBestColor32(noteColor),
				CornerRadius = 0,
				LineCount = lineCount,
				LineOptions = LineOptions.Underline,
			});
		}

		/// <summary>
		/// Resolves a style name to resource-markup XML in three steps. First the system table,
		/// then the optional provider, then a fixed group that inserts braces before and after the
		/// span. The table lookup uses the default string comparer, so the name's case must match
		/// exactly.
		/// </summary>
		private VisualFilterMarkupDto CreateCustomHighlightMarkup(string markupStyle)
		{
			if (markupStyle == null)
				return null;

			// The provider is asked only for names missing from the system table. If it is absent
			// or returns null, style stays null and the fallback XML is used.
			string style = s_systemMarkupStyleToResourceMarkupXmlString.GetValueOrDefault(markupStyle) ?? m_customStyleMarkupProvider?.GetMarkupXmlForCustomStyle(markupStyle);
			string xml = style ?? "<ResourceMarkupGroup><TextInsertResourceMarkup text-insert-placement=\"Before\" text-insert-style=\"Normal\" text-insert-format-inheritance=\"Normal\"><Run Text=\"{\" /></TextInsertResourceMarkup><TextInsertResourceMarkup text-insert-placement=\"After\" text-insert-style=\"Normal\" text-insert-format-inheritance=\"Normal\"><Run Text=\"}\" /></TextInsertResourceMarkup></ResourceMarkupGroup>";

			// Malformed XML and unsupported markup are both caught and leave resourceMarkup null,
			// so a bad style draws nothing instead of throwing. Exceptions of any other type still
			// propagate to AddMarkup's caller.
			ResourceMarkup resourceMarkup = null;
			try
			{
				var element = XElement.Parse(xml);
				resourceMarkup = ResourceMarkup.Create(element);
			}
			catch (System.Xml.XmlException)
			{
			}
			catch (NotSupportedException)
			{
			}

			// Conversion can still return null, for example for an image with no URI or for a
			// group whose items all fail to convert.
			if (resourceMarkup != null)
				return GetMarkupForResourceMarkup(resourceMarkup);

			return null;
		}

		/// <summary>
		/// Converts one parsed resource markup to a DTO by type tests, and the first match wins.
		/// Unknown types, and known types with nothing usable, return null, which callers treat as
		/// no markup. The returned DTO is not added to the markup list here. Group children are
		/// interned, and border conversion adds border styles and pens.
		/// </summary>
		private VisualFilterMarkupDto GetMarkupForResourceMarkup(ResourceMarkup resourceMarkup)
		{
			BorderResourceMarkup borderResourceMarkup = resourceMarkup as BorderResourceMarkup;
			if (borderResourceMarkup != null)
			{
				return GetBorderMarkup(borderResourceMarkup);
			}

			ResourceMarkupGroup resourceMarkupGroup = resourceMarkup as ResourceMarkupGroup;
			if (resourceMarkupGroup != null)
			{
				// Each child is converted and interned first so the group can reference it by
				// index, and null children are dropped. Example with the Brackets entry on an
				// empty builder: "[" insert at 0, its inner group at 1, "]" insert at 2, its inner
				// group at 3. The returned outer group lists 1 and 3, and the caller then interns
				// it at 4.
				var markupIndexes = resourceMarkupGroup.Items
					.Select(x => GetMarkupIndexOrAddMarkupForResourceMarkup(x))
					.WhereNotNull()
					.ToReadOnlyCollection();

				// A group whose children all failed to convert is dropped rather than emitted as
				// an empty group.
				if (markupIndexes.Count == 0)
					return null;

				return MarkupUtility.GetVisualFilterMarkupDto(new MarkupGroupMarkupDto()
				{
					Markups = markupIndexes,
				});
			}

			FontPropertiesResourceMarkup fontPropertiesResourceMarkup = resourceMarkup as FontPropertiesResourceMarkup;
			if (fontPropertiesResourceMarkup != null)
			{
				// Unset font colour and weight become null rather than a default. Capitals and
				// variant go through their own MarkupUtility converters, and weight's enum name is
				// turned into kebab case.
				return MarkupUtility.GetVisualFilterMarkupDto(new FontPropertiesMarkupDto()
				{
					FontFamily = fontPropertiesResourceMarkup.FontFamily,
					FontSize = fontPropertiesResourceMarkup.FontSize,
					RelativeFontSize = fontPropertiesResourceMarkup.RelativeFontSize,
					IsItalic = fontPropertiesResourceMarkup.FontItalic,
					Casing = MarkupUtility.ConvertRichTextFontCapitalsToString(fontPropertiesResourceMarkup.FontCapitals),
					Variant = MarkupUtility.ConvertRichTextFontVariantToString(fontPropertiesResourceMarkup.FontVariant),
					Color = fontPropertiesResourceMarkup.FontColor == null ? null : MarkupUtility.ConvertColor32ToString(fontPropertiesResourceMarkup.FontColor.Value),
					Weight = fontPropertiesResourceMarkup.FontWeight == null ? null : MarkupUtility.ConvertPascalCaseToKebabCase(fontPropertiesResourceMarkup.FontWeight.ToString()),
				});
			}

			ImageResourceMarkup imageResourceMarkup = resourceMarkup as ImageResourceMarkup;
			if (imageResourceMarkup != null)
			{
				// An image without a source URI produces no markup at all. The other image
				// settings are ignored in that case.
				if (imageResourceMarkup.UriSource != null)
				{
					ImageMarkupDto image = new ImageMarkupDto()
					{
						Uri = imageResourceMarkup.UriSource.AbsoluteUri,
						Position = MarkupUtility.ConvertPascalCaseToKebabCase(imageResourceMarkup.Position.ToString()),
						Color = imageResourceMarkup.Color == null ? null : MarkupUtility.ConvertColor32ToString(imageResourceMarkup.Color.Value),
						Offset = MarkupUtility.ConvertPascalCaseToKebabCase(imageResourceMarkup.Offset.ToString()),
					};
					return MarkupUtility.GetVisualFilterMarkupDto(image);
				}
				return null;
			}

			LinkResourceMarkup linkResourceMarkup = resourceMarkup as LinkResourceMarkup;
			if (linkResourceMarkup != null)
			{
				// The link is serialized as its LinkData element closed by an end element. Link
				// markups are later compared for sharing by this XML string only.
				LinkMarkupDto linkMarkup = new LinkMarkupDto()
				{
					RichTextXml = DigitalLibraryRichText.Serializer.WriteRichTextToXml(new RichTextElement[]
					{
						linkResourceMarkup.LinkData,
						new RichTextEndElement(),
					}),
				};
				return MarkupUtility.GetVisualFilterMarkupDto(linkMarkup);
			}

			TextEffectResourceMarkup textEffectResourceMarkup = resourceMarkup as TextEffectResourceMarkup;
			if (textEffectResourceMarkup != null)
			{
				// Resource text effects keep their own colour and corner radius, unlike the
				// note-driven effects, which fix the radius at 0.
				TextEffectMarkupDto textEffectMarkup = new TextEffectMarkupDto()
				{
					Color = textEffectResourceMarkup.Color == null ? null : MarkupUtility.ConvertColor32ToString(textEffectResourceMarkup.Color.Value),
					CornerRadius = textEffectResourceMarkup.CornerRadius,
					Effect = MarkupUtility.ConvertPascalCaseToKebabCase(textEffectResourceMarkup.TextEffect.ToString()),
				};
				return MarkupUtility.GetVisualFilterMarkupDto(textEffectMarkup);
			}

			TextInsertResourceMarkup textInsertResourceMarkup = resourceMarkup as TextInsertResourceMarkup;
			if (textInsertResourceMarkup != null)
			{
				// Placement and style are sent as lower-cased enum names. The format-inheritance
				// setting from the XML is not carried into the DTO.
				TextInsertMarkupDto textInsertMarkup = new TextInsertMarkupDto()
				{
					RichTextXml = DigitalLibraryRichText.Serializer.WriteRichTextToXml(textInsertResourceMarkup.RichText),
					Placement = textInsertResourceMarkup.Placement.ToString().ToLowerInvariant(),
					Style = textInsertResourceMarkup.Style.ToString().ToLowerInvariant(),
				};
				return MarkupUtility.GetVisualFilterMarkupDto(textInsertMarkup);
			}

			// Resource markup of any other type is not rendered, and groups drop such children.
			return null;
		}

		/// <summary>
		/// Converts and then interns, so identical children in different groups or notes share one
		/// index. Returns null, and appends nothing, when conversion fails.
		/// </summary>
		private int? GetMarkupIndexOrAddMarkupForResourceMarkup(ResourceMarkup resourceMarkup)
		{
			VisualFilterMarkupDto markup = GetMarkupForResourceMarkup(resourceMarkup);
			if (markup != null)
				return GetMarkupIndexOrAddMarkup(markup);

			return null;
		}

		/// <summary>
		/// Builds a border markup that points at a shared border style by index. The margin flags
		/// and corner radius are also copied onto the markup itself, so two borders sharing a style
		/// can still differ in radius.
		/// </summary>
		private VisualFilterMarkupDto GetBorderMarkup(BorderResourceMarkup borderResourceMarkup)
		{
			int? borderStyleIndex = GetBorderStyleIndexOrAddBorderStyleForResourceMarkup(borderResourceMarkup);
			if (borderStyleIndex != null)
			{
				var border = new BorderMarkupDto()
				{
					BorderStyle = borderStyleIndex.Value,
					HasStartingMargin = borderResourceMarkup.LineOptions.HasFlag(LineOptions.MarginStart),
					HasEndingMargin = borderResourceMarkup.LineOptions.HasFlag(LineOptions.MarginEnd),
					CornerRadius = borderResourceMarkup.CornerRadius,
				};
				return MarkupUtility.GetVisualFilterMarkupDto(border);
			}

			return null;
		}

		/// <summary>
		/// Border styles are cached on the style, line options, width, colour, line count and
		/// corner radius of the resource markup.
		/// </summary>
		private int? GetBorderStyleIndexOrAddBorderStyleForResourceMarkup(BorderResourceMarkup borderResourceMarkup)
		{
			return m_borderResourceMarkupToBorderStyleIndex.GetOrAddValue(borderResourceMarkup, AddBorderStyleForResourceMarkupAndGetIndex);
		}

		/// <summary>
		/// Appends a border style and returns its index. The value type is int?, so a null style
		/// can be cached as null, and GetBorderMarkup then returns no markup for that border.
		/// </summary>
		private int? AddBorderStyleForResourceMarkupAndGetIndex(BorderResourceMarkup borderResourceMarkup)
		{
			BorderStyleDto borderStyle = GetBorderStyleDto(borderResourceMarkup);
			if (borderStyle == null)
				return null;

			m_borderStyles.Add(borderStyle);
			return m_borderStyles.Count - 1;
		}

		/// <summary>
		/// Each LineOptions flag becomes its own boolean. The pen is resolved first, so a new pen
		/// lands in m_pens before the border style that refers to it.
		/// </summary>
		private BorderStyleDto GetBorderStyleDto(BorderResourceMarkup borderResourceMarkup)
		{
			int penIndex = GetPenIndexOrAddPen(borderResourceMarkup);
			var lineOptions = borderResourceMarkup.LineOptions;
			return new BorderStyleDto()
			{
				Pen = penIndex,
				Count = borderResourceMarkup.LineCount,
				HasTopBorder = lineOptions.HasFlag(LineOptions.TopBorder),
				HasRightBorder = lineOptions.HasFlag(LineOptions.RightBorder),
				HasBottomBorder = lineOptions.HasFlag(LineOptions.BottomBorder),
				HasLeftBorder = lineOptions.HasFlag(LineOptions.LeftBorder),
				HasUnderline = lineOptions.HasFlag(LineOptions.Underline),
				HasStrike = lineOptions.HasFlag(LineOptions.Strike),
				HasMarginStart = lineOptions.HasFlag(LineOptions.MarginStart),
				HasMarginEnd = lineOptions.HasFlag(LineOptions.MarginEnd),
				HasTightUnderline = lineOptions.HasFlag(LineOptions.TightUnderline),
			};
		}

		/// <summary>
		/// Pens are keyed only on border style, width and colour. Borders that differ in line
		/// options, line count or radius reuse one pen.
		/// </summary>
		private int GetPenIndexOrAddPen(BorderResourceMarkup borderResourceMarkup)
		{
			return m_borderResourceMarkupToPenIndex.GetOrAddValue(borderResourceMarkup, AddPen);
		}

		/// <summary>
		/// Appends unconditionally and returns the new position. It is reached only on a cache miss
		/// from GetPenIndexOrAddPen.
		/// </summary>
		private int AddPen(BorderResourceMarkup borderResourceMarkup)
		{
			PenDto pen = GetPenDto(borderResourceMarkup);
			m_pens.Add(pen);
			return m_pens.Count - 1;
		}

		/// <summary>
		/// The pen style is the BorderStyle enum name in kebab case, and the thickness is the
		/// border width as given.
		/// </summary>
		private static PenDto GetPenDto(BorderResourceMarkup borderResourceMarkup)
		{
			return new PenDto()
			{
				Color = MarkupUtility.ConvertColor32ToString(borderResourceMarkup.Color),
				Style = MarkupUtility.ConvertPascalCaseToKebabCase(borderResourceMarkup.BorderStyle.ToString()),
				Thickness = borderResourceMarkup.BorderWidth,
			};
		}

		/// <summary>
		/// A null note colour is looked up as default(NoteColor). A colour with no table entry
		/// makes GetValueOrDefault return null and falls back to the Yellow entry, which the table
		/// defines, so a colour is always returned.
		/// </summary>
		private static Color32 GetBestColor32(NoteColor? noteColor)
		{
			return s_noteColorToColor32.GetValueOrDefault(noteColor ?? default(NoteColor)) ?? s_noteColorToColor32[NoteColor.Yellow].Value;
		}

		private static string GetBestHexColor(NoteColor? noteColor)
		{
			return GetHexColor(GetBestColor32(noteColor));
		}

		/// <summary>
		/// Strips leading '#' characters from the invariant string form. The solid highlight and
		/// glow colours are sent in this bare form, while border and font colours go through
		/// MarkupUtility instead.
		/// </summary>
		private static string GetHexColor(Color32 color)
		{
			return color.ToInvariantString().TrimStart('#');
		}

		/// <summary>
		/// Keeps R, G and B from the resolved colour and replaces only alpha. For example, Yellow
		/// with c_solidColorHighlightAlpha keeps Yellow's RGB and carries alpha 76.
		/// </summary>
		private static Color32 GetBestColor32WithAlpha(NoteColor? color, int alpha)
		{
			var originalColor = GetBestColor32(color);
			return Color32.FromArgb(alpha, originalColor.R, originalColor.G, originalColor.B);
		}

		private readonly string m_identifier;
		private readonly string m_rangeIdentifierPrefix;
		private readonly ICustomStyleMarkupProvider m_customStyleMarkupProvider;
		/// <summary>
		/// Ranges in AddMarkup order. Each Markup field is an index into m_visualFilterMarkups.
		/// </summary>
		private readonly List<RangeDto> m_ranges;
		private readonly List<PenDto> m_pens;
		private readonly List<BorderStyleDto> m_borderStyles;
		/// <summary>
		/// Main output list. Ranges, groups and the markup cache all hold indexes into it, so
		/// entries must never be removed or reordered.
		/// </summary>
		private readonly List<VisualFilterMarkupDto> m_visualFilterMarkups;
		/// <summary>
		/// Maps a style to its highlight markup index, or to null for styles that draw no
		/// highlight.
		/// </summary>
		private readonly Dictionary<NoteStyleDto, int?> m_noteStyleToMarkupIndex;
		/// <summary>
		/// Markup content to its index. Only markups passed through GetMarkupIndexOrAddMarkup are
		/// recorded; indicators and AddMarkup's group wrappers are not.
		/// </summary>
		private readonly Dictionary<VisualFilterMarkupDto, int> m_markupToMarkupIndex;
		/// <summary>
		/// Border resource settings to their border style index, or null when no style was
		/// produced.
		/// </summary>
		private readonly Dictionary<BorderResourceMarkup, int?> m_borderResourceMarkupToBorderStyleIndex;
		/// <summary>
		/// Border resource settings to their pen index, under the narrower pen comparer.
		/// </summary>
		private readonly Dictionary<BorderResourceMarkup, int> m_borderResourceMarkupToPenIndex;

		/// <summary>
		/// Alpha used for solid highlights, both for NoteHighlight.Highlight and for the plain
		/// colour-named entries in the system style table.
		/// </summary>
		private const int c_solidColorHighlightAlpha = 76;
		/// <summary>
		/// Alpha used for the entries ending in Highlighter in the system style table, which use
		/// the HighlightNatural effect.
		/// </summary>
		private const int c_naturalHighlightAlpha = 79;

		/// <summary>
		/// Compares exactly the fields GetHighlightMarkup reads. Indicator is left out because the
		/// indicator markup is never cached by style.
		/// </summary>
		private static readonly IEqualityComparer<NoteStyleDto> s_styleEqualityComparer = new GenericEqualityComparer<NoteStyleDto>(
			(left, right) => left == right || (left != null && right != null && left.Color == right.Color && left.Highlight == right.Highlight && left.MarkupStyle == right.MarkupStyle),
			x => x == null ? 0 : HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(x.Color), ObjectUtility.GetHashCode(x.Highlight), ObjectUtility.GetHashCode(x.MarkupStyle))
		);

		/// <summary>
		/// Compares all six border settings that feed the border style and the border markup built
		/// from it.
		/// </summary>
		private static readonly IEqualityComparer<BorderResourceMarkup> s_borderResourceMarkupEqualityComparer = new GenericEqualityComparer<BorderResourceMarkup>(
			(left, right) => left == right || (left != null && right != null && left.BorderStyle == right.BorderStyle && left.LineOptions == right.LineOptions && left.BorderWidth == right.BorderWidth && left.Color == right.Color && left.LineCount == right.LineCount && left.CornerRadius == right.CornerRadius),
			x => x == null ? 0 : HashCodeUtility.CombineHashCodes(x.BorderStyle.GetHashCode(), x.LineOptions.GetHashCode(), x.BorderWidth.GetHashCode(), x.Color.GetHashCode(), x.LineCount.GetHashCode(), x.CornerRadius.GetHashCode())
		);

		/// <summary>
		/// Compares only the three settings GetPenDto reads, so pens are shared more widely than
		/// border styles.
		/// </summary>
		private static readonly IEqualityComparer<BorderResourceMarkup> s_penBorderResourceMarkupEqualityComparer = new GenericEqualityComparer<BorderResourceMarkup>(
			(left, right) => left == right || (left != null && right != null && left.BorderStyle == right.BorderStyle && left.BorderWidth == right.BorderWidth && left.Color == right.Color),
			x => x == null ? 0 : HashCodeUtility.CombineHashCodes(x.BorderStyle.GetHashCode(), x.BorderWidth.GetHashCode(), x.Color.GetHashCode())
		);

		/// <summary>
		/// Structural comparer for the markup cache: the markup type plus each sub-DTO through its
		/// own comparer. Type takes part in equality but not in the hash, and equal markups still
		/// hash alike.
		/// </summary>
		private static readonly IEqualityComparer<VisualFilterMarkupDto> s_visualFilterMarkupEqualityComparer = new GenericEqualityComparer<VisualFilterMarkupDto>(
			(left, right) => left == right || (left != null && right != null && left.Type == right.Type && s_borderMarkupEqualityComparer.Equals(left.Border, right.Border) && s_fontPropertiesMarkupEqualityComparer.Equals(left.FontProperties, right.FontProperties) && s_imageMarkupEqualityComparer.Equals(left.Image, right.Image) && s_linkMarkupEqualityComparer.Equals(left.Link, right.Link) && s_markupGroupMarkupEqualityComparer.Equals(left.Group, right.Group) && s_textEffectMarkupEqualityComparer.Equals(left.TextEffect, right.TextEffect) && s_textInsertMarkupEqualityComparer.Equals(left.TextInsert, right.TextInsert)),
			x => x == null ? 0 : HashCodeUtility.CombineHashCodes(s_borderMarkupEqualityComparer.GetHashCode(x.Border), s_fontPropertiesMarkupEqualityComparer.GetHashCode(x.FontProperties), s_imageMarkupEqualityComparer.GetHashCode(x.Image), s_linkMarkupEqualityComparer.GetHashCode(x.Link), s_markupGroupMarkupEqualityComparer.GetHashCode(x.Group), s_textEffectMarkupEqualityComparer.GetHashCode(x.TextEffect), s_textInsertMarkupEqualityComparer.GetHashCode(x.TextInsert))
		);

		/// <summary>
		/// BorderStyle on the markup is an int index, so it is passed to the hash directly.
		/// </summary>
		private static readonly IEqualityComparer<BorderMarkupDto> s_borderMarkupEqualityComparer = new GenericEqualityComparer<BorderMarkupDto>(
			(left, right) => left == right || (left != null && right != null && left.BorderStyle == right.BorderStyle && left.HasStartingMargin == right.HasStartingMargin && left.HasEndingMargin == right.HasEndingMargin && left.CornerRadius == right.CornerRadius),
			x => x == null ? 0 : HashCodeUtility.CombineHashCodes(x.BorderStyle, x.HasStartingMargin.GetHashCode(), x.HasEndingMargin.GetHashCode(), x.CornerRadius.GetHashCode())
		);

		private static readonly IEqualityComparer<FontPropertiesMarkupDto> s_fontPropertiesMarkupEqualityComparer = new GenericEqualityComparer<FontPropertiesMarkupDto>(
			(left, right) => (left == right || (left != null && right != null && left.FontFamily == right.FontFamily && left.FontSize == right.FontSize && left.RelativeFontSize == right.RelativeFontSize && left.IsItalic == right.IsItalic && left.Casing == right.Casing && left.Variant == right.Variant && left.Color == right.Color && left.Weight == right.Weight)),
			x => x == null ? 0 : HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(x.FontFamily), ObjectUtility.GetHashCode(x.FontSize), ObjectUtility.GetHashCode(x.RelativeFontSize), ObjectUtility.GetHashCode(x.IsItalic), ObjectUtility.GetHashCode(x.Casing), ObjectUtility.GetHashCode(x.Variant), ObjectUtility.GetHashCode(x.Color), ObjectUtility.GetHashCode(x.Weight))
		);

		private static readonly IEqualityComparer<ImageMarkupDto> s_imageMarkupEqualityComparer = new GenericEqualityComparer<ImageMarkupDto>(
			(left, right) => left == right || (left != null && right != null && left.Uri == right.Uri && left.Position == right.Position && left.Offset == right.Offset && left.Color == right.Color),
			x => x == null ? 0 : HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(x.Uri), ObjectUtility.GetHashCode(x.Position), ObjectUtility.GetHashCode(x.Offset), ObjectUtility.GetHashCode(x.Color))
		);

		private static readonly IEqualityComparer<LinkMarkupDto> s_linkMarkupEqualityComparer = new GenericEqualityComparer<LinkMarkupDto>(
			(left, right) => left == right || (left != null && right != null && left.RichTextXml == right.RichTextXml),
			x => x == null ? 0 : ObjectUtility.GetHashCode(x.RichTextXml)
		);

		/// <summary>
		/// Group equality ignores member order: {3, 1} equals {1, 3} because both sides are sorted
		/// before comparing. The hash is built from the sorted array, so it agrees with equality.
		/// Null or empty member lists hash to 0.
		/// </summary>
		private static readonly IEqualityComparer<MarkupGroupMarkupDto> s_markupGroupMarkupEqualityComparer = new GenericEqualityComparer<MarkupGroupMarkupDto>(
			(left, right) => left == right || (left != null && right != null && (left.Markups == right.Markups || (left.Markups != null && right.Markups != null && left.Markups.Order().SequenceEqual(right.Markups.Order())))),
			x => x == null || x.Markups == null || x.Markups.Count == 0 ? 0 : HashCodeUtility.CombineHashCodes(x.Markups.Order().ToArray())
		);

		private static readonly IEqualityComparer<TextEffectMarkupDto> s_textEffectMarkupEqualityComparer = new GenericEqualityComparer<TextEffectMarkupDto>(
			(left, right) => left == right || (left != null && right != null && left.Effect == right.Effect && left.Color == right.Color && left.CornerRadius == right.CornerRadius),
			x => x == null ? 0 : HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(x.Effect), ObjectUtility.GetHashCode(x.Color), x.CornerRadius.GetHashCode())
		);

		private static readonly IEqualityComparer<TextInsertMarkupDto> s_textInsertMarkupEqualityComparer = new GenericEqualityComparer<TextInsertMarkupDto>(
			(left, right) => left == right || (left != null && right != null && left.RichTextXml == right.RichTextXml && left.Placement == right.Placement && left.Style == right.Style),
			x => x == null ? 0 : HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(x.RichTextXml), ObjectUtility.GetHashCode(x.Placement), ObjectUtility.GetHashCode(x.Style))
		);

		/// <summary>
		/// Note colours resolved by GetBestColor32. This field must stay declared above
		/// s_systemMarkupStyleToResourceMarkupXmlString. Static initializers run in text order, and
		/// that table calls GetBestColor32 while it is being built.
		/// </summary>
		private static readonly ReadOnlyDictionary<NoteColor, Color32?> s_noteColorToColor32 = new Dictionary<NoteColor, Color32?>()
		{
			{ NoteColor.DarkGray, Color32.ParseInvariant("#FF000000") },
			{ NoteColor.Gray, Color32.ParseInvariant("#FF555555") },
			{ NoteColor.LightGray, Color32.ParseInvariant("#FFAAAAAA") },
			{ NoteColor.PaleGray, Color32.ParseInvariant("#FFF5F5F5") },

			{ NoteColor.DarkRed, Color32.ParseInvariant("#FFB5251A") },
			{ NoteColor.Red, Color32.ParseInvariant("#FFE93B3B") },
			{ NoteColor.LightRed, Color32.ParseInvariant("#FFF18179") },
			{ NoteColor.PaleRed, Color32.ParseInvariant("#FFFFC8CA") },

			{ NoteColor.DarkOrange, Color32.ParseInvariant("#FFA94407") },
			{ NoteColor.Orange, Color32.ParseInvariant("#FFE97732") },
			{ NoteColor.LightOrange, Color32.ParseInvariant("#FFFFAF6F") },
			{ NoteColor.PaleOrange, Color32.ParseInvariant("#FFFFD5B4") },

			{ NoteColor.DarkYellow, Color32.ParseInvariant("#FFE0AB07") },
			{ NoteColor.Yellow, Color32.ParseInvariant("#FFFFD03F") },
			{ NoteColor.LightYellow, Color32.ParseInvariant("#FFFDE486") },
			{ NoteColor.PaleYellow, Color32.ParseInvariant("#FFFFEFB6") },

			{ NoteColor.DarkGreen, Color32.ParseInvariant("#FF388B15") },
			{ NoteColor.Green, Color32.ParseInvariant("#FF62BB46") },
			{ NoteColor.LightGreen, Color32.ParseInvariant("#FF8FDB6B") },
			{ NoteColor.PaleGreen, Color32.ParseInvariant("#FFC0E9AC") },

			{ NoteColor.DarkBlue, Color32.ParseInvariant("#FF005F98") },
			{ NoteColor.Blue, Color32.ParseInvariant("#FF1E91D6") },
			{ NoteColor.LightBlue, Color32.ParseInvariant("#FF79CAFB") },
			{ NoteColor.PaleBlue, Color32.ParseInvariant("#FFBDE6FF") },

			{ NoteColor.DarkPurple, Color32.ParseInvariant("#FF442269") },
			{ NoteColor.Purple, Color32.ParseInvariant("#FF7D53AA") },
			{ NoteColor.LightPurple, Color32.ParseInvariant("#FFB69BD3") },
			{ NoteColor.PalePurple, Color32.ParseInvariant("#FFDFD1EF") },

			{ NoteColor.DarkViolet, Color32.ParseInvariant("#FF88186A") },
			{ NoteColor.Violet, Color32.ParseInvariant("#FFAC4991") },
			{ NoteColor.LightViolet, Color32.ParseInvariant("#FFCD8CBB") },
			{ NoteColor.PaleViolet, Color32.ParseInvariant("#FFD8B5CB") },
		}.AsReadOnly();

		/// <summary>
		/// Built-in named styles, checked before the custom provider. Entries with a {0}
		/// placeholder are filled in during type initialization from ToArgb of a computed colour.
		/// Plain colour names use c_solidColorHighlightAlpha, names ending in Highlighter use
		/// c_naturalHighlightAlpha, and names ending in Foreground keep the table colour's alpha.
		/// Every value must parse as one resource markup element, or it is dropped in
		/// CreateCustomHighlightMarkup.
		/// </summary>
		private static readonly ReadOnlyDictionary<string, string> s_systemMarkupStyleToResourceMarkupXmlString = new Dictionary<string, string>()
		{
			{ "BlueForeground", StringUtility.FormatInvariant("<FontPropertiesResourceMarkup font-color=\"{0}\" />", GetBestColor32(NoteColor.Blue).ToArgb()) },
			{ "BrownForeground", StringUtility.FormatInvariant("<FontPropertiesResourceMarkup font-color=\"{0}\" />", Color32.FromArgb(0xFF, 166, 86, 40).ToArgb()) },
			{ "GrayForeground", StringUtility.FormatInvariant("<FontPropertiesResourceMarkup font-color=\"{0}\" />", GetBestColor32(NoteColor.Gray).ToArgb()) },
			{ "GreenForeground", StringUtility.FormatInvariant("<FontPropertiesResourceMarkup font-color=\"{0}\" />", GetBestColor32(NoteColor.Green).ToArgb()) },
			{ "OrangeForeground", StringUtility.FormatInvariant("<FontPropertiesResourceMarkup font-color=\"{0}\" />", GetBestColor32(NoteColor.Orange).ToArgb()) },
			{ "PinkForeground", StringUtility.FormatInvariant("<FontPropertiesResourceMarkup font-color=\"{0}\" />", GetBestColor32(NoteColor.Violet).ToArgb()) },
			{ "PurpleForeground", StringUtility.FormatInvariant("<FontPropertiesResourceMarkup font-color=\"{0}\" />", GetBestColor32(NoteColor.Purple).ToArgb()) },
			{ "RedForeground", StringUtility.FormatInvariant("<FontPropertiesResourceMarkup font-color=\"{0}\" />", GetBestColor32(NoteColor.Red).ToArgb()) },
			{ "YellowForeground", StringUtility.FormatInvariant("<FontPropertiesResourceMarkup font-color=\"{0}\" />", GetBestColor32(NoteColor.Yellow).ToArgb()) },
			{ "Blue", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"Highlight\" color=\"{0}\" corner-radius=\"0\" />", GetBestColor32WithAlpha(NoteColor.Blue, c_solidColorHighlightAlpha).ToArgb()) },
			{ "Green", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"Highlight\" color=\"{0}\" corner-radius=\"0\" />", GetBestColor32WithAlpha(NoteColor.Green, c_solidColorHighlightAlpha).ToArgb()) },
			{ "Orange", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"Highlight\" color=\"{0}\" corner-radius=\"0\" />", GetBestColor32WithAlpha(NoteColor.Orange, c_solidColorHighlightAlpha).ToArgb()) },
			{ "Purple", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"Highlight\" color=\"{0}\" corner-radius=\"0\" />", GetBestColor32WithAlpha(NoteColor.Purple, c_solidColorHighlightAlpha).ToArgb()) },
			{ "Red", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"Highlight\" color=\"{0}\" corner-radius=\"0\" />", GetBestColor32WithAlpha(NoteColor.Red, c_solidColorHighlightAlpha).ToArgb()) },
			{ "Yellow", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"Highlight\" color=\"{0}\" corner-radius=\"0\" />", GetBestColor32WithAlpha(NoteColor.Yellow, c_solidColorHighlightAlpha).ToArgb()) },
			{ "AllCaps", "<FontPropertiesResourceMarkup font-capitals=\"AllCaps\" />" },
			{ "BlueUnderline", "<BorderResourceMarkup border-style=\"Normal\" border-width=\"1\" color=\"-10053172\" corner-radius=\"0\" line-count=\"1\" line-options=\"Underline\" />" },
			{ "BoldText", "<FontPropertiesResourceMarkup font-weight=\"Bold\" />" },
			{ "Box", "<BorderResourceMarkup border-style=\"Normal\" border-width=\"1\" color=\"-16777216\" corner-radius=\"0\" line-count=\"1\" line-options=\"All\" />" },
			{ "Brackets", "<ResourceMarkupGroup><ResourceMarkupGroup><TextInsertResourceMarkup text-insert-placement=\"Before\" text-insert-style=\"Normal\" text-insert-format-inheritance=\"Normal\"><Run Text=\"[\" /></TextInsertResourceMarkup></ResourceMarkupGroup><ResourceMarkupGroup><TextInsertResourceMarkup text-insert-placement=\"After\" text-insert-style=\"Normal\" text-insert-format-inheritance=\"Normal\"><Run Text=\"]\" /></TextInsertResourceMarkup></ResourceMarkupGroup></ResourceMarkupGroup>" },
			{ "ColorBox", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-52\" corner-radius=\"0\" /><BorderResourceMarkup border-style=\"Informal\" border-width=\"1.5\" color=\"-16751053\" corner-radius=\"0\" line-count=\"1\" line-options=\"All\" /></ResourceMarkupGroup>" },
			{ "DoubleBox", "<BorderResourceMarkup border-style=\"Normal\" border-width=\"1\" color=\"-16777216\" corner-radius=\"0\" line-count=\"2\" line-options=\"All\" />" },
			{ "DoubleUnderline", "<BorderResourceMarkup border-style=\"Normal\" border-width=\"1\" color=\"-16777216\" corner-radius=\"0\" line-count=\"2\" line-options=\"Underline\" />" },
			{ "Exclamation", "<ResourceMarkupGroup><TextInsertResourceMarkup text-insert-placement=\"After\" text-insert-style=\"Normal\" text-insert-format-inheritance=\"Normal\"><Run Text=\"!\" /></TextInsertResourceMarkup><FontPropertiesResourceMarkup font-name=\"Comic Sans MS\" font-size=\"16\" font-color=\"-6750208\" font-weight=\"Bold\" /></ResourceMarkupGroup>" },
			{ "GreenUnderline", "<BorderResourceMarkup border-style=\"Normal\" border-width=\"1\" color=\"-13395661\" corner-radius=\"0\" line-count=\"1\" line-options=\"Underline\" />" },
			{ "InlinePointers", "<ResourceMarkupGroup><ResourceMarkupGroup><TextInsertResourceMarkup text-insert-placement=\"Before\" text-insert-style=\"Normal\" text-insert-format-inheritance=\"Normal\"><Run Text=\"&gt;&gt;\" /></TextInsertResourceMarkup></ResourceMarkupGroup><ResourceMarkupGroup><TextInsertResourceMarkup text-insert-placement=\"After\" text-insert-style=\"Normal\" text-insert-format-inheritance=\"Normal\"><Run Text=\"&lt;&lt;\" /></TextInsertResourceMarkup></ResourceMarkupGroup></ResourceMarkupGroup>" },
			{ "LargeText", "<FontPropertiesResourceMarkup relative-font-size=\"150\" />" },
			{ "LeftMarginBarRed", "<BorderResourceMarkup border-style=\"Normal\" border-width=\"1\" color=\"-65536\" corner-radius=\"0\" line-count=\"1\" line-options=\"MarginStart\" />" },
			{ "LeftMarginPointer", "<ImageResourceMarkup image-offset=\"None\" image-position=\"MarginStart\" image-opacity=\"0.75\" image-color=\"-16777216\" image-uri=\"application:///Images/Markup/arrow-E.png\" />" },
			{ "NewlineBeforeAndAfter", "<ResourceMarkupGroup><ResourceMarkupGroup><TextInsertResourceMarkup text-insert-placement=\"Before\" text-insert-style=\"Normal\" text-insert-format-inheritance=\"Normal\"><Run Text=\"&#xA;\" /></TextInsertResourceMarkup></ResourceMarkupGroup><ResourceMarkupGroup><TextInsertResourceMarkup text-insert-placement=\"After\" text-insert-style=\"Normal\" text-insert-format-inheritance=\"Normal\"><Run Text=\"&#xA;\" /></TextInsertResourceMarkup></ResourceMarkupGroup></ResourceMarkupGroup>" },
			{ "OnFire", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Glow\" color=\"-256\" corner-radius=\"0\" /><FontPropertiesResourceMarkup font-color=\"-65536\" /></ResourceMarkupGroup>" },
			{ "OrangeOutline", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Outline\" color=\"-1\" corner-radius=\"0\" /><FontPropertiesResourceMarkup font-color=\"-26368\" /></ResourceMarkupGroup>" },
			{ "OrangeWavyUnderline", "<BorderResourceMarkup border-style=\"WavySmooth\" border-width=\"1\" color=\"-26368\" corner-radius=\"0\" line-count=\"1\" line-options=\"Underline\" />" },
			{ "Outline", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Outline\" color=\"-1\" corner-radius=\"0\" /><FontPropertiesResourceMarkup font-color=\"-16777216\" /></ResourceMarkupGroup>" },
			{ "PencilUnderline", "<BorderResourceMarkup border-style=\"Informal\" border-width=\"1\" color=\"1711276032\" corner-radius=\"0\" line-count=\"1\" line-options=\"Underline\" />" },
			{ "Question", "<ResourceMarkupGroup><TextInsertResourceMarkup text-insert-placement=\"After\" text-insert-style=\"Normal\" text-insert-format-inheritance=\"Normal\"><Run Text=\"?\" /></TextInsertResourceMarkup><FontPropertiesResourceMarkup font-name=\"Comic Sans MS\" font-size=\"16\" font-color=\"-6750208\" font-weight=\"Bold\" /></ResourceMarkupGroup>" },
			{ "RedUnderline", "<BorderResourceMarkup border-style=\"Normal\" border-width=\"1\" color=\"-3394765\" corner-radius=\"0\" line-count=\"1\" line-options=\"Underline\" />" },
			{ "Shadow", "<TextEffectResourceMarkup text-effect=\"Shadow\" color=\"-6710887\" corner-radius=\"0\" />" },
			{ "Strike", "<BorderResourceMarkup border-style=\"Normal\" border-width=\"1\" color=\"-16777216\" corner-radius=\"0\" line-count=\"1\" line-options=\"Strike\" />" },
			{ "TripleUnderline", "<BorderResourceMarkup border-style=\"Normal\" border-width=\"1\" color=\"-16777216\" corner-radius=\"0\" line-count=\"3\" line-options=\"Underline\" />" },
			{ "YellowGlow", "<TextEffectResourceMarkup text-effect=\"Glow\" color=\"-256\" corner-radius=\"0\" />" },
			{ "BlueHighlighter", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"HighlightNatural\" color=\"{0}\" corner-radius=\"0\" />", GetBestColor32WithAlpha(NoteColor.Blue, c_naturalHighlightAlpha).ToArgb()) },
			{ "BrownHighlighter", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"HighlightNatural\" color=\"{0}\" corner-radius=\"0\" />", Color32.FromArgb(c_naturalHighlightAlpha, 166, 86, 40).ToArgb()) },
			{ "GrayHighlighter", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"HighlightNatural\" color=\"{0}\" corner-radius=\"0\" />", GetBestColor32WithAlpha(NoteColor.Gray, c_naturalHighlightAlpha).ToArgb()) },
			{ "GreenHighlighter", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"HighlightNatural\" color=\"{0}\" corner-radius=\"0\" />", GetBestColor32WithAlpha(NoteColor.Green, c_naturalHighlightAlpha).ToArgb()) },
			{ "OrangeHighlighter", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"HighlightNatural\" color=\"{0}\" corner-radius=\"0\" />", GetBestColor32WithAlpha(NoteColor.Orange, c_naturalHighlightAlpha).ToArgb()) },
			{ "PinkHighlighter", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"HighlightNatural\" color=\"{0}\" corner-radius=\"0\" />", GetBestColor32WithAlpha(NoteColor.Violet, c_naturalHighlightAlpha).ToArgb()) },
			{ "PurpleHighlighter", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"HighlightNatural\" color=\"{0}\" corner-radius=\"0\" />", GetBestColor32WithAlpha(NoteColor.Purple, c_naturalHighlightAlpha).ToArgb()) },
			{ "RedHighlighter", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"HighlightNatural\" color=\"{0}\" corner-radius=\"0\" />", GetBestColor32WithAlpha(NoteColor.Red, c_naturalHighlightAlpha).ToArgb()) },
			{ "YellowHighlighter", StringUtility.FormatInvariant("<TextEffectResourceMarkup text-effect=\"HighlightNatural\" color=\"{0}\" corner-radius=\"0\" />", GetBestColor32WithAlpha(NoteColor.Yellow, c_naturalHighlightAlpha).ToArgb()) },
			{ "Atonement", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1073892254\" corner-radius=\"0\" /><ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-1893860\" image-uri=\"application:///Images/Markup/arcsolid.png\" /></ResourceMarkupGroup>" },
			{ "Believe", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1078731159\" corner-radius=\"0\" /><ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-6795613\" image-uri=\"application:///Images/Markup/openbook.png\" /></ResourceMarkupGroup>" },
			{ "Bless", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1074036622\" corner-radius=\"0\" /><BorderResourceMarkup border-style=\"WavySmooth\" border-width=\"1\" color=\"-6795613\" corner-radius=\"0\" line-count=\"1\" line-options=\"All\" /></ResourceMarkupGroup>" },
			{ "Blood", "<ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-1893860\" image-uri=\"application:///Images/Markup/drops.png\" />" },
			{ "Circumcised", "<ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-2417110\" image-uri=\"application:///Images/Markup/circumcised.png\" />" },
			{ "ComingOfTheLord", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1073741892\" corner-radius=\"0\" /><BorderResourceMarkup border-style=\"WavySmooth\" border-width=\"2\" color=\"-6795613\" corner-radius=\"0\" line-count=\"1\" line-options=\"All\" /></ResourceMarkupGroup>" },
			{ "Clock", "<ImageResourceMarkup image-offset=\"None\" image-position=\"After\" image-opacity=\"1\" image-color=\"-11096497\" image-uri=\"application:///Images/Markup/clock.png\" />" },
			{ "Covenant", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1074036622\" corner-radius=\"0\" /><BorderResourceMarkup border-style=\"Normal\" border-width=\"2\" color=\"-205\" corner-radius=\"0\" line-count=\"1\" line-options=\"All\" /></ResourceMarkupGroup>" },
			{ "Cry", "<ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-1893860\" image-uri=\"application:///Images/Markup/cursiveC.png\" />" },
			{ "Curse", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"HighlightNatural\" color=\"-1082113984\" corner-radius=\"0\" /><BorderResourceMarkup border-style=\"WavySmooth\" border-width=\"2\" color=\"-33024\" corner-radius=\"0\" line-count=\"1\" line-options=\"All\" /></ResourceMarkupGroup>" },
			{ "DayOfTheLord", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1073951259\" corner-radius=\"0\" /><BorderResourceMarkup border-style=\"Normal\" border-width=\"2\" color=\"-33024\" corner-radius=\"0\" line-count=\"1\" line-options=\"All\" /></ResourceMarkupGroup>" },
			{ "Death", "<ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-8355712\" image-uri=\"application:///Images/Markup/tombstone.png\" />" },
			{ "Devil", "<ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-2417110\" image-uri=\"application:///Images/Markup/devil.png\" />" },
			{ "EternalLife", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1078019366\" corner-radius=\"0\" /><BorderResourceMarkup border-style=\"Normal\" border-width=\"2\" color=\"-11686070\" corner-radius=\"0\" line-count=\"1\" line-options=\"All\" /></ResourceMarkupGroup>" },
			{ "God", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1073746577\" corner-radius=\"0\" /><ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-8388480\" image-uri=\"application:///Images/Markup/triangle.png\" /></ResourceMarkupGroup>" },
			{ "GodsLove", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1073746577\" corner-radius=\"0\" /><ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-2417110\" image-uri=\"application:///Images/Markup/heart.png\" /></ResourceMarkupGroup>" },
			{ "Gospel", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1078731159\" corner-radius=\"0\" /><ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-1893860\" image-uri=\"application:///Images/Markup/cone.png\" /></ResourceMarkupGroup>" },
			{ "Grace", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1082084909\" corner-radius=\"0\" /><BorderResourceMarkup border-style=\"Normal\" border-width=\"2\" color=\"-205\" corner-radius=\"0\" line-count=\"1\" line-options=\"All\" /></ResourceMarkupGroup>" },
			{ "Holy", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1073746577\" corner-radius=\"0\" /><BorderResourceMarkup border-style=\"WavySmooth\" border-width=\"1\" color=\"-6795613\" corner-radius=\"0\" line-count=\"1\" line-options=\"All\" /></ResourceMarkupGroup>" },
			{ "HolySpirit", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1073746577\" corner-radius=\"0\" /><ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-8388353\" image-uri=\"application:///Images/Markup/rain.png\" /></ResourceMarkupGroup>" },
			{ "Israel", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1081224249\" corner-radius=\"0\" /><ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-13140552\" image-uri=\"application:///Images/Markup/starofdavid.png\" /></ResourceMarkupGroup>" },
			{ "JesusChrist", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1073746577\" corner-radius=\"0\" /><ImageResourceMarkup image-offset=\"None\" image-position=\"After\" image-opacity=\"1\" image-color=\"-8388353\" image-uri=\"application:///Images/Markup/cross.png\" /></ResourceMarkupGroup>" },
			{ "Kingdom", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1082084909\" corner-radius=\"0\" /><ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-6795613\" image-uri=\"application:///Images/Markup/crownsimple.png\" /></ResourceMarkupGroup>" },
			{ "Land", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1081224249\" corner-radius=\"0\" /><BorderResourceMarkup border-style=\"Normal\" border-width=\"2\" color=\"-11686070\" corner-radius=\"0\" line-count=\"2\" line-options=\"Underline\" /></ResourceMarkupGroup>" },
			{ "Law", "<ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-6795613\" image-uri=\"application:///Images/Markup/openbook.png\" />" },
			{ "Listen", "<ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-11686070\" image-uri=\"application:///Images/Markup/ear.png\" />" },
			{ "Love", "<ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-65281\" image-uri=\"application:///Images/Markup/heart.png\" />" },
			{ "Location", "<BorderResourceMarkup border-style=\"Normal\" border-width=\"2\" color=\"-11686070\" corner-radius=\"0\" line-count=\"2\" line-options=\"Underline\" />" },
			{ "Nations", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1081224249\" corner-radius=\"0\" /><BorderResourceMarkup border-style=\"Normal\" border-width=\"2\" color=\"-6795613\" corner-radius=\"0\" line-count=\"2\" line-options=\"Underline\" /></ResourceMarkupGroup>" },
			{ "Pray", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"HighlightNatural\" color=\"-1073951259\" corner-radius=\"0\" /><ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-6795613\" image-uri=\"application:///Images/Markup/stomach.png\" /></ResourceMarkupGroup>" },
			{ "Redeem", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"HighlightNatural\" color=\"-1073746577\" corner-radius=\"0\" /><BorderResourceMarkup border-style=\"WavySmooth\" border-width=\"2\" color=\"-1893860\" corner-radius=\"0\" line-count=\"1\" line-options=\"All\" /></ResourceMarkupGroup>" },
			{ "Remnant", "<ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-13140552\" image-uri=\"application:///Images/Markup/tworectangles.png\" />" },
			{ "Repent", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1073741892\" corner-radius=\"0\" /><ImageResourceMarkup image-offset=\"None\" image-position=\"End\" image-opacity=\"1\" image-color=\"-2417110\" image-uri=\"application:///Images/Markup/repent.png\" /></ResourceMarkupGroup>" },
			{ "Righteous", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1081224249\" corner-radius=\"0\" /><ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-13140552\" image-uri=\"application:///Images/Markup/cursiveR.png\" /></ResourceMarkupGroup>" },
			{ "Sign", "<ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-1893860\" image-uri=\"application:///Images/Markup/stop.png\" />" },
			{ "Sin", "<TextEffectResourceMarkup text-effect=\"HighlightNatural\" color=\"2139111488\" corner-radius=\"0\" />" },
			{ "Suffer", "<ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-1893860\" image-uri=\"application:///Images/Markup/triple-slash.png\" />" },
			{ "Tabernacle", "<TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1081224249\" corner-radius=\"0\" />" },
			{ "Unholy", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1073741892\" corner-radius=\"0\" /><ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-7321188\" image-uri=\"application:///Images/Markup/unholy.png\" /></ResourceMarkupGroup>" },
			{ "Unrighteous", "<ResourceMarkupGroup><TextEffectResourceMarkup text-effect=\"Highlight\" color=\"-1081224249\" corner-radius=\"0\" /><ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-10186564\" image-uri=\"application:///Images/Markup/unrighteous.png\" /></ResourceMarkupGroup>" },
			{ "Wrath", "<ImageResourceMarkup image-offset=\"None\" image-position=\"Center\" image-opacity=\"1\" image-color=\"-1893860\" image-uri=\"application:///Images/Markup/cursiveW.png\" />" },
		}.AsReadOnly();
	}
}
