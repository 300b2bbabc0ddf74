<?xml version="1.0" encoding="utf-8"?>
<!-- Stand-in for the Pelnemex collections server: full-record style sheet. Turns a search answer
     into an HTML table of every field, with labels in the language given (en-US, nl-NL, de-DE, fr-FR). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" omit-xml-declaration="yes" encoding="utf-8"/>
  <xsl:param name="language"/>
  <xsl:variable name="lang" select="substring($language, 1, 2)"/>

  <xsl:template match="/">
    <xsl:apply-templates select="pelnemexXML/recordList/record"/>
  </xsl:template>

  <xsl:template match="record">
    <div class="pelnemex-detail">
      <h2><xsl:value-of select="title"/></h2>
      <table class="pelnemex-detail">
        <xsl:for-each select="*[not(*)] | */*[not(*)]">
          <tr>
            <th><xsl:call-template name="label"><xsl:with-param name="field" select="local-name()"/></xsl:call-template></th>
            <td><xsl:value-of select="."/></td>
          </tr>
        </xsl:for-each>
      </table>
    </div>
  </xsl:template>

  <xsl:template name="label">
    <xsl:param name="field"/>
    <xsl:variable name="texts">
      <xsl:choose>
        <xsl:when test="$field = 'priref'">Record number|Recordnummer|Datensatznummer|Numéro d'enregistrement</xsl:when>
        <xsl:when test="$field = 'object_number'">Object number|Objectnummer|Objektnummer|Numéro d'objet</xsl:when>
        <xsl:when test="$field = 'title'">Title|Titel|Titel|Titre</xsl:when>
        <xsl:when test="$field = 'creator'">Creator|Vervaardiger|Hersteller|Créateur</xsl:when>
        <xsl:when test="$field = 'date'">Date|Datering|Datierung|Date</xsl:when>
        <xsl:when test="$field = 'reproduction.reference' or $field = 'cover.image'">Image|Afbeelding|Abbildung|Image</xsl:when>
        <xsl:when test="$field = 'author'">Author|Auteur|Autor|Auteur</xsl:when>
        <xsl:when test="$field = 'year'">Year|Jaar|Jahr|Année</xsl:when>
        <xsl:otherwise><xsl:value-of select="concat($field, '|', $field, '|', $field, '|', $field)"/></xsl:otherwise>
      </xsl:choose>
    </xsl:variable>
    <xsl:variable name="en" select="substring-before($texts, '|')"/>
    <xsl:variable name="r1" select="substring-after($texts, '|')"/>
    <xsl:variable name="nl" select="substring-before($r1, '|')"/>
    <xsl:variable name="r2" select="substring-after($r1, '|')"/>
    <xsl:choose>
      <xsl:when test="$lang = 'nl'"><xsl:value-of select="$nl"/></xsl:when>
      <xsl:when test="$lang = 'de'"><xsl:value-of select="substring-before($r2, '|')"/></xsl:when>
      <xsl:when test="$lang = 'fr'"><xsl:value-of select="substring-after($r2, '|')"/></xsl:when>
      <xsl:otherwise><xsl:value-of select="$en"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
