<?xml version="1.0" encoding="utf-8"?>
<!-- Stand-in for the Pelnemex collections server: brief style sheet. Turns a search answer into one
     line per record: title, maker and date, with the linking word in the language given. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" omit-xml-declaration="yes" encoding="utf-8"/>
  <xsl:param name="language"/>
  <xsl:variable name="lang" select="substring($language, 1, 2)"/>

  <xsl:template match="/">
    <xsl:apply-templates select="pelnemexXML/recordList/record"/>
  </xsl:template>

  <xsl:template match="record">
    <p class="pelnemex-brief">
      <b><xsl:value-of select="title"/></b>
      <xsl:if test="creator | author">
        <xsl:choose>
          <xsl:when test="$lang = 'nl'"> door </xsl:when>
          <xsl:when test="$lang = 'de'"> von </xsl:when>
          <xsl:when test="$lang = 'fr'"> par </xsl:when>
          <xsl:otherwise> by </xsl:otherwise>
        </xsl:choose>
        <xsl:value-of select="creator | author"/>
      </xsl:if>
      <xsl:if test="date | year"> (<xsl:value-of select="date | year"/>)</xsl:if>
    </p>
  </xsl:template>
</xsl:stylesheet>
